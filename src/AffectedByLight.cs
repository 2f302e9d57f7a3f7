/*
 * Fades the attached sprite or tilemap with the shared game light. Each frame the alpha is
 * GameLight.Instance.Light capped at MaxAlpha, or one minus that when Inverted, and SetAlpha
 * writes it to whichever of the two renderers exists.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class AffectedByLight : MonoBehaviour
{
	[SerializeField] private bool Inverted;
	public float MaxAlpha = 1f;

	SpriteRenderer spriteRenderer;
	Tilemap tilemap;
	Color color;

	// Start is called before the first frame update
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		tilemap = GetComponent<Tilemap>();
	}

	// Update is called once per frame
	void Update()
	{
		// With Light 0.8 and MaxAlpha 0.5 the alpha is 0.5, and inverted it is also 0.5; with
		// Light 0.3 it is 0.3, or 0.7 inverted.
		var alpha = Mathf.Min(GameLight.Instance.Light, MaxAlpha);

		if (Inverted)
			alpha = 1f - alpha;
		
		SetAlpha(alpha);
	}

	public void SetAlpha(float alpha)
	{
		// A missing component compares as false here, so an object can carry either renderer,
		// both, or neither.
		if (spriteRenderer)
		{
			color = spriteRenderer.color;
			color.a = alpha;
			spriteRenderer.color = color;
		}

		if (tilemap)
		{
			color = tilemap.color;
			color.a = alpha;
			tilemap.color = color;
		}
	}
}
