/*
 * Sign-in button placed 40 units inside the left edge that removes itself once a per-frame check
 * finds the social user authenticated. A click shows the pressed sprite for 0.2 seconds and, if
 * the user is still signed out, starts authentication.
 */
using UnityEngine;
using System.Collections;

public class GooglePlayButton : MonoBehaviour
{
	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private Sprite _releasedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private AudioClip _clickSound;

	private void Start()
	{
		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 40, transform.localPosition.y, transform.localPosition.z);
	}

	private void Update()
	{
		if(Social.localUser.authenticated)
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
		Singleton<SoundManager>.Instance.Play(_clickSound, 1);
		_spriteRenderer.sprite = _pressedSprite;

		yield return new WaitForSeconds(0.2f);

		_spriteRenderer.sprite = _releasedSprite;
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					// On success the button removes itself without waiting for the per-frame check
					// in Update.
					Destroy(gameObject);
				}
			});
		}
	}
}
