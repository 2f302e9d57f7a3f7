/*
 * Back/escape button whose action depends on the result set in the inspector. The Escape key or a
 * click shows the pressed sprite for 0.2 seconds, then actionsAfterPressEscape closes a visible
 * notification window, exits the game, loads the menu, or returns to the hub. The first instance
 * becomes the static Instance and any later one destroys its object. _isEscapePressed is shared by
 * the routines: in exit mode it arms a second press that quits, and in hub mode it blocks a second
 * exit animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CheckEscapeKey : MonoBehaviour
{
	public enum EscapeResult
	{
		NONE,
		EXIT_GAME,
		GO_2_MAIN,
		GO_2_HUB,
		GO_2_HUB_FROM_SECRET_ROOM
	}

	public static CheckEscapeKey Instance;

	[SerializeField]
	private EscapeResult _result = EscapeResult.GO_2_MAIN;
	[SerializeField]
	private GameObject _playerObject;
	[SerializeField]
	private AudioClip _exitSound;
	[SerializeField]
	private float _animationTime = 1.0f;
	[SerializeField]
	private float _rotationValue = 180;
	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private Sprite _releasedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private AudioClip _clickSound;
	[SerializeField]
	private GameObject _exitCaption;
	[SerializeField]
	private float _exitCaptionSpeed = 0.25f;
	[SerializeField]
	private bool _isWindowButton = false;

	private bool _isEscapePressed = false;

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
		if(_isWindowButton)
		{
			return;
		}
		// Exit buttons sit 15 units inside the left edge and all others 15 units inside the right
		// edge, using orthographicSize * aspect as half the view width; window buttons keep their
		// scene placement.
		if (_result == EscapeResult.EXIT_GAME)
		{
			transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);
		}
		else
		{
			transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect - 15, transform.localPosition.y, transform.localPosition.z);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(onClickRoutine());
		}
	}

	private void actionsAfterPressEscape()
	{
		// A visible notification window takes priority over the configured result: inside a
		// Present level the press leaves for the hub, and elsewhere it only hides the window.
		if((NotificationWindow.Instance != null) && (NotificationWindow.Instance.WindowState != NotificationWindow.NotificationWindowState.HIDDEN))
		{
			if(LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
			{
				StartCoroutine(LevelManager.Instance.GoToHub());
			}
			else
			{
				NotificationWindow.Instance.Hide();
			}
			return;
		}
		if (_result == EscapeResult.EXIT_GAME)
		{
			// Exit needs two presses: the first shows the caption and opens a five-second window
			// in ExitRoutine, and a press inside that window quits.
			if (_isEscapePressed)
			{
				Application.Quit();
			}
			else
			{
				Singleton<SoundManager>.Instance.Play(_exitSound, 0.1f);
				StartCoroutine(ExitRoutine());
			}
		}
		else if (_result == EscapeResult.GO_2_MAIN)
		{
			SceneManager.LoadScene("Menu");
		}
		else if (_result == EscapeResult.GO_2_HUB)
		{
			if (!_isEscapePressed)
			{
				StartCoroutine(ExitFromGameRoutine());
			}
		}
		else if (_result == EscapeResult.GO_2_HUB_FROM_SECRET_ROOM)
		{
			// The Game scene is loaded only after LevelManager has been set to the custom mode
			// with the level name Hub.
			LevelManager.GameModeToPlay = LevelManager.GameMode.Custom;
			LevelManager.CustomLevelNameToPlay = "Hub";
			SceneManager.LoadScene("Game");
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
		actionsAfterPressEscape();
	}

	private IEnumerator ExitFromGameRoutine()
	{
		// Analytics records an infinite-level exit with the matching Present level, or a plain
		// level exit anywhere else.
		if(LevelManager.IsInPresent1)
		{
			Analytics.InfiniteLevelExit(LevelManager.Instance.LevelName, DataManager.Instance.Present1Level);
		}
		else if(LevelManager.IsInPresent2)
		{
			Analytics.InfiniteLevelExit(LevelManager.Instance.LevelName, DataManager.Instance.Present2Level);
		}
		else
		{
			Analytics.LevelExit(LevelManager.Instance.LevelName);
		}

		_isEscapePressed = true;
		Singleton<SoundManager>.Instance.Play(_exitSound, 0.1f);
		// The player spins by _rotationValue degrees and shrinks to zero over _animationTime, and
		// the scene change waits that same time so the animation can play out.
		_playerObject.transform.DORotate(new Vector3(0, 0, _rotationValue), _animationTime, RotateMode.FastBeyond360);
		_playerObject.transform.DOScale(0, _animationTime);
		yield return new WaitForSeconds(_animationTime);

		// From the hub this leaves for the menu, and from any other level it returns to the hub.
		if(LevelManager.IsInHub)
		{
			SceneManager.LoadScene("Menu");
		}
		else
		{
			LevelManager.GameModeToPlay = LevelManager.GameMode.Custom;
			LevelManager.CustomLevelNameToPlay = "Hub";
			SceneManager.LoadScene("Game");
		}
	}

	private IEnumerator ExitRoutine()
	{
		_isEscapePressed = true;

		// The caption slides to y = -50, stays for five seconds, then slides to -100, and the quit
		// is disarmed again.
		_exitCaption.transform.DOMoveY(-50, _exitCaptionSpeed);
		yield return new WaitForSeconds(5);
		_exitCaption.transform.DOMoveY(-100, _exitCaptionSpeed);

		_isEscapePressed = false;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
