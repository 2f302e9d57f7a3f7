/*
 * Runs an extra-light button. Show slides it into view once unless GameLight is always on, and a
 * touch over its layer starts PressedCoroutine. Without the no-ads flag, the reward waits for a
 * fully watched ad; with the flag, light is granted at once and heart sprites are shown. A granted
 * reward destroys the button, while an unfinished ad makes it pressable again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WatchAdButton : MonoBehaviour
{
	public static WatchAdButton Instance;
	
	[SerializeField] private SpriteRenderer _spriteRenderer;
	[SerializeField] private Sprite _buttonReleasedSprite;
	[SerializeField] private Sprite _buttonPressedSprite;
	
	[SerializeField] private Sprite _buttonReleasedHeartSprite;
	[SerializeField] private Sprite _buttonPressedHeartSprite;

	[SerializeField] private AudioClip _buttonSound;
	[SerializeField] private AudioClip _getExtraLightSound;

	private Vector3 _originalPosition;
	
	/// <summary>
	/// Cleared while a press is handled, so further touches start no second coroutine; it is set
	/// again only when an ad is not fully watched.
	/// </summary>
	private bool _isButtonActive = true;
	
	/// <summary>
	/// Makes Show act once; Hide does not reset it, so a hidden button stays hidden.
	/// </summary>
	private bool _isAlreadyShown;
	
	private void Awake()
	{
		// If yes, we destroy this because we only want one singleton instance in the scene
		if(Instance == null)
		{
			Instance = this;
		}
		else
			Destroy(gameObject);
	}

	private void Start()
	{
		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);
		_originalPosition = transform.localPosition;
		
		// Starts 50 units above its shown spot; Hide sends it to 100 above.
		transform.localPosition += new Vector3(0, 50);

		// The heart sprites replace the normal ones for this instance, so the press code swaps
		// sprites the same way in both modes.
		if (DataManager.Instance.IsNoAds)
		{
			_spriteRenderer.sprite = _buttonReleasedHeartSprite;
			_buttonPressedSprite = _buttonPressedHeartSprite;
			_buttonReleasedSprite = _buttonReleasedHeartSprite;
		}
	}
	
	private void Update()
	{
		// Checked every frame, so the button leaves as soon as the light becomes permanent.
		if (GameLight.Instance.IsAlwaysOn)
			Hide();
		
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
		
			LayerMask clickableLayerMask = (1 << LayerMask.NameToLayer("WatchAdButton"));
			var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero, 0, clickableLayerMask);
		
			if (hit.collider != null && touch.phase == TouchPhase.Began && _isButtonActive)
			{
				StartCoroutine(PressedCoroutine());
			}
		}
	}
	
	private IEnumerator PressedCoroutine()
	{
		// Turned off before the 0.2 s pressed-sprite wait, so touches during that wait and during
		// the ad are ignored.
		_isButtonActive = false;

		SoundManager.Instance.Play(_buttonSound, 1);
		
		_spriteRenderer.sprite = _buttonPressedSprite;
		yield return new WaitForSeconds(0.2f);

		if (!DataManager.Instance.IsNoAds)
		{
			Analytics.MoreLightAdClicked();
			// The callback gets whether the ad was watched to the end; only then is light added
			// and the button destroyed.
			Ads.ShowMoreLightAd((adFullyWatched) =>
			{
				if (adFullyWatched)
				{
					GameLight.Instance.AddLight(GameSettings.RewardedLightAmount);
					SoundManager.Instance.Play(_getExtraLightSound, 0.25f);
					Destroy(gameObject);
				}
				else
				{
					// An unfinished ad restores the released sprite and allows another try.
					_isButtonActive = true;
					_spriteRenderer.sprite = _buttonReleasedSprite;	
				}
			});	
		}
		else
		{
			Analytics.MoreLightNoAdClicked();
			GameLight.Instance.AddLight(GameSettings.RewardedLightAmount);
			SoundManager.Instance.Play(_getExtraLightSound, 0.25f);
			Destroy(gameObject);
		}
	}
	
	public void Show() 
	{
		if (_isAlreadyShown)
			return;
		
		if (GameLight.Instance.IsAlwaysOn)
			return;
		
		_isAlreadyShown = true;
		
		transform.DOLocalMove(_originalPosition, 1);
	}

	public void Hide()
	{
		transform.DOLocalMove(_originalPosition + new Vector3(0, 100), 1);
	}
}
