/*
 * Rate button that is removed once a rating is recorded. A click logs the press and shows the
 * pressed sprite. After 0.2 seconds it opens the app's store page, saves the rated flag, hides its
 * caption and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class RateUsButton : MonoBehaviour
{
	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private AudioClip _clickSound;

	[SerializeField]
	private GameObject _rateUsText;

	private void Start()
	{
		if (DataManager.Instance.IsRateUs)
		{
			Destroy(gameObject);
		}
	}

	private void OnMouseDown()
	{
		StartCoroutine(onClickRoutine());
	}

	private IEnumerator onClickRoutine()
	{
		Analytics.RateUsClicked();

		Singleton<SoundManager>.Instance.Play(_clickSound, 1);
		_spriteRenderer.sprite = _pressedSprite;

		yield return new WaitForSeconds(0.2f);

		Application.OpenURL("market://details?id=com.selvelio.thecaveoflights");

		DataManager.Instance.IsRateUs = true;
		_rateUsText.SetActive(false);

		Destroy(gameObject);
	}
}
