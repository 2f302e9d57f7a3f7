/*
 * Touch-driven button that offers gold only on the first level of either Present mode and
 * otherwise removes itself. It pins itself near the left screen edge. When a touch begins over its
 * layer it plays a click and flashes the pressed sprite for 0.2 seconds, then asks the purchaser
 * for 100 gold.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class BuyGoldButton : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private Sprite _buttonReleasedSprite;
	[SerializeField]
	private Sprite _buttonPressedSprite;
	[SerializeField]
	private AudioClip _buttonSound;
	[SerializeField]
	private Purchaser _purchaser;

	private void Start()
	{
		var canBeShown = (LevelManager.IsInPresent1 && DataManager.Instance.Present1Level == 1) || (LevelManager.IsInPresent2 && DataManager.Instance.Present2Level == 1);
		if(!canBeShown)
		{
			Destroy(gameObject);
		}

		// Half the visible width is orthographicSize times aspect, so its negative is the left
		// edge, and adding 15 world units insets the button from that edge.
		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);
	}

	private void Update()
	{
		for (var i = 0; i < Input.touchCount; ++i)
		{
			var touch = Input.GetTouch(i);
			var ray = Camera.main.ScreenToWorldPoint(touch.position);
			var layerMask = 1 << LayerMask.NameToLayer("BuyGoldButton");
			var hit = Physics2D.Raycast(ray, Vector2.zero, 0, layerMask);

			if (hit.collider != null)
			{
				if (touch.phase == TouchPhase.Began)
				{
					StartCoroutine(PressedCoroutine());
				}
			}
		}
	}

	private IEnumerator PressedCoroutine()
	{
		Analytics.BuyGoldClicked();

		Singleton<SoundManager>.Instance.Play(_buttonSound, 1);
		_spriteRenderer.sprite = _buttonPressedSprite;

		yield return new WaitForSeconds(0.2f);

		_spriteRenderer.sprite = _buttonReleasedSprite;
		_purchaser.Buy100Gold();
	}
}
