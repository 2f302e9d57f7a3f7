/*
 * Touch button that starts the no-ads purchase. It removes itself when no-ads is already owned,
 * and, unless marked as a window button, also outside the hub. Hub copies snap 15 units inside the
 * left edge. Only the first instance becomes Instance, and extra copies survive only as window
 * buttons. A touch that begins on this object plays a click, shows the pressed sprite for 0.2
 * seconds, logs the click and calls the purchaser.
 */
using UnityEngine;
using System.Collections;

public class NoAdsButton : MonoBehaviour
{
	public static NoAdsButton Instance;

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
	[SerializeField]
	private bool _isWindowButton = false;

	private bool _isButtonActive = true;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (!_isWindowButton)
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		if(DataManager.Instance.IsNoAds)
		{
			Destroy(gameObject);
		}

		if(_isWindowButton)
		{
			return;
		}

		if (!LevelManager.IsInHub)
		{
			Destroy(gameObject);
		}

		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);
	}

	private void Update()
	{
		for (var i = 0; i < Input.touchCount; ++i)
		{
			var touch = Input.GetTouch(i);
			var ray = Camera.main.ScreenToWorldPoint(touch.position);
			var layerMask = 1 << LayerMask.NameToLayer("NoAdsButton");
			var hit = Physics2D.Raycast(ray, Vector2.zero, 0, layerMask);

			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// _isButtonActive is false during the 0.2-second press, so touches in that
					// time do not start a second purchase.
					if (_isButtonActive)
					{
						StartCoroutine(PressedCoroutine());
					}
				}
			}
		}
	}

	private IEnumerator PressedCoroutine()
	{
		_isButtonActive = false;

		Singleton<SoundManager>.Instance.Play(_buttonSound, 1);
		_spriteRenderer.sprite = _buttonPressedSprite;

		yield return new WaitForSeconds(0.2f);

		_spriteRenderer.sprite = _buttonReleasedSprite;

		_isButtonActive = true;

		Analytics.NoAdsClicked();
		_purchaser.BuyNoAds();
	}

}
