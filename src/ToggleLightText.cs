using DG.Tweening;
using UnityEngine;

public class ToggleLightText : MonoBehaviour
{
    public static ToggleLightText Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Destroy takes effect at the end of the frame, so it returns before the shake tween starts.
        if (!LevelManager.Instance.IsNeedTutorial)
        {
            Destroy(gameObject);
            return;
        }

        transform.DOShakePosition(1.5f, vibrato: 10, randomness: 90, snapping: false, fadeOut: true).SetLoops(-1);
    }
}
