/*
 * End-of-level window kept as a static singleton. Start records its position and, when neither the
 * no-ads nor the rate-us flag is set in data, randomly hides one of those two offers. Show is a
 * coroutine that drops the window to local y 0 with a bounce, calls TurnOffLight and hides the
 * torch and the pad. It finishes only once IsContinue becomes true, which the next-level button
 * sets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class EndgameWindow : MonoBehaviour
{
	public enum EndgameWindowState
	{
		HIDDEN,
		ENTER,
		SHOWING,
		EXIT
	}

	public static EndgameWindow Instance;

	[SerializeField]
	private bool _isContinue;
	[SerializeField]
	private bool _isNeedToBeShow;

	[SerializeField]
	private GameObject _rateUsButton;
	[SerializeField]
	private GameObject _rateUsText;
	[SerializeField]
	private GameObject _noAdsButton;
	[SerializeField]
	private GameObject _noAdsText;

	private EndgameWindowState _windowState;
	private Vector3 _originalPosition;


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

	public bool IsContinue
	{
		get
		{
			return _isContinue;
		}

		set
		{
			_isContinue = value;
		}
	}

	public bool IsNeedToBeShow
	{
		get
		{
			return _isNeedToBeShow;
		}

		set
		{
			_isNeedToBeShow = value;
		}
	}

	public EndgameWindowState WindowState
	{
		get
		{
			return _windowState;
		}
	}

	private void Start()
	{
		_originalPosition = transform.localPosition;
		showRandomButtonAtTheBottom();
	}

	private void Update()
	{
	}

	private void showRandomButtonAtTheBottom()
	{
		if(!DataManager.Instance.IsNoAds && !DataManager.Instance.IsRateUs)
		{
			// The integer overload of Random.Range excludes its upper bound, so rand is 0 or 1 and
			// exactly one button-and-text pair is hidden.
			var rand = Random.Range(0, 2);
			if(rand == 0)
			{
				_rateUsButton.SetActive(false);
				_rateUsText.SetActive(false);
			}
			if (rand == 1)
			{
				_noAdsButton.SetActive(false);
				_noAdsText.SetActive(false);
			}
		}
	}

	public IEnumerator Show()
	{
		_windowState = EndgameWindowState.ENTER;

		transform.localPosition = _originalPosition;

		transform.DOLocalMoveY(0, 1, true).SetEase(Ease.InBounce);
		GameLight.Instance.TurnOffLight(false);
		Torch.Instance.Hide();
		Controller.Instance.Hide();
		while (_isContinue == false)
		{
			yield return null;
		}
	}
}
