/*
 * Redraws the light budget each frame as a fill bar, a one-decimal number and an on/off bulb, all
 * read from GameLight.
 */
using UnityEngine;

public class LightBar : MonoBehaviour
{
    [SerializeField] private float filledXScale;
    [SerializeField] private Transform lightBarFillTransform;
    [SerializeField] private GameLight gameLight;
    [SerializeField] private TextMesh lightLeftText;
    [SerializeField] private SpriteRenderer lightBulbSpriteRenderer;
    [SerializeField] private Sprite lightBulbOnSprite;
    [SerializeField] private Sprite lightBulbOffSprite;

    private Vector3 pos;
    private Vector3 scale;

    private void Start()
    {
        pos = lightBarFillTransform.localPosition;
        scale = lightBarFillTransform.localScale;
    }

    private void Update()
    {
        // The fill is scaled to the remaining fraction and shifted left by half the missing width,
        // so it shrinks toward its left edge. For example, fraction 0.5 with filledXScale 2 gives
        // scale 1 and x -0.5.
        pos.x = -(1 - gameLight.LightPrecentLeft) * filledXScale * 0.5f;
        scale.x = gameLight.LightPrecentLeft * filledXScale;

        lightBarFillTransform.localPosition = pos;
        lightBarFillTransform.localScale = scale;

        lightLeftText.text = gameLight.lightLeft.ToString("N1");

        // GameLight clamps lightLeft to exactly 0, so the off bulb appears once the budget is used
        // up.
        lightBulbSpriteRenderer.sprite = (gameLight.lightLeft < Mathf.Epsilon) ? lightBulbOffSprite : lightBulbOnSprite;
    }
}
