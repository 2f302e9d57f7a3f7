using DG.Tweening;
using UnityEngine;

/// <summary>
/// Window that slides in with a title, a text and an icon; a secret's notification brings the
/// sharing button with it.
/// </summary>
public class NotificationWindow : MonoBehaviour
{
	public enum NotificationWindowState
	{
		HIDDEN,
		ENTER,
		SHOWING,
		EXIT
	}

	public static NotificationWindow Instance;

	[SerializeField]
	private TextMesh _titleText;
	[SerializeField]
	private TextMesh _text;
	[SerializeField]
	private SpriteRenderer _iconRenderer;
	[SerializeField]
	private ShareButton _shareButton;

	private NotificationWindowState _windowState;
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

	private void Start()
	{
		_originalPosition = transform.localPosition;
	}

	public NotificationWindowState WindowState
	{
		get
		{
			return _windowState;
		}
	}

	/// <summary>
	/// The secret shown, or null for any other notification.
	/// </summary>
	public string CurrentSecretName { get; private set; }

	public void Show(string title, string text, Sprite icon)
	{
		_titleText.text = title;
		_text.text = text;
		_iconRenderer.sprite = icon;
		CurrentSecretName = Secret.SecretsGoogleIds.ContainsKey(text) ? text : null;

		_windowState = NotificationWindowState.ENTER;
		transform.DOKill();
		transform.localPosition = _originalPosition;
		transform.DOLocalMoveY(0, 1, true).SetEase(Ease.InBounce).OnComplete(() => _windowState = NotificationWindowState.SHOWING);

		if (CurrentSecretName != null)
		{
			_shareButton.Show();
		}
	}

	public void Hide()
	{
		_windowState = NotificationWindowState.EXIT;
		transform.DOKill();
		transform.DOLocalMove(_originalPosition, 1).OnComplete(() => _windowState = NotificationWindowState.HIDDEN);
		_shareButton.Hide();
	}
}
