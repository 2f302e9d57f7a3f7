/*
 * Hub-only button, placed 15 units inside the left edge and kept only if at least one secret
 * exists; its colour pulses to gray and back each second. A click opens the achievements screen
 * when the social user is signed in. Otherwise it plays a click sound, shows the pressed sprite
 * for 0.2 seconds and loads the Secrets scene.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SecretsButton : MonoBehaviour
{

	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private AudioClip _clickSound;

	void Start()
	{
		if(!LevelManager.IsInHub)
		{
			Destroy(gameObject);
		}

		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);

		if(!DataManager.Instance.IsAtLeastOneSecretExist)
		{
			Destroy(gameObject);
		}

		_spriteRenderer.DOColor(Color.gray, 1).SetLoops(-1, LoopType.Yoyo);
	}

	private void Update()
	{
	}

	private void OnMouseDown()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			StartCoroutine(onClickRoutine());
		}
	}

	private IEnumerator onClickRoutine()
	{
		Singleton<SoundManager>.Instance.Play(_clickSound, 1);
		_spriteRenderer.sprite = _pressedSprite;

		yield return new WaitForSeconds(0.2f);

		SceneManager.LoadScene("Secrets");
	}
}
