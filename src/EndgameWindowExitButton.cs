/*
 * Button on the end-of-level window that returns to the hub. A click, or Escape while the window's
 * IsNeedToBeShow flag is set, plays the exit sound and shows the pressed sprite for 0.2 seconds.
 * It then loads the Game scene with the custom level Hub.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndgameWindowExitButton : MonoBehaviour
{
	[SerializeField]
	private AudioClip _exitSound;
	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;

	private void Update()
	{
		if(!EndgameWindow.Instance.IsNeedToBeShow)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(onClickRoutine());
		}
	}

	private void OnMouseDown()
	{
		StartCoroutine(onClickRoutine());
	}

	private IEnumerator onClickRoutine()
	{
		Singleton<SoundManager>.Instance.Play(_exitSound, 0.1f);
		_spriteRenderer.sprite = _pressedSprite;

		yield return new WaitForSeconds(0.2f);

		LevelManager.GameModeToPlay = LevelManager.GameMode.Custom;
		LevelManager.CustomLevelNameToPlay = "Hub";
		SceneManager.LoadScene("Game");
	}
}
