/*
 * Drives an on-screen torch button. A touch beginning over the Torch layer raises
 * Event_TorchPressedOrReleased with true, a touch ending there raises it with false, and the
 * sprite swaps to match. When a tutorial is needed, the torch shakes and pulses its colour until
 * the first press stops both. Show and Hide slide it between its start position and 75 units below
 * it, and Show does nothing while GameLight is always on.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Torch : MonoBehaviour
{
	public static Torch Instance;
	
	[SerializeField] private SpriteRenderer _spriteRenderer;
	[SerializeField] private Collider2D _collider;

	[SerializeField] private Sprite _pressedSprite;
	[SerializeField] private Sprite _releasedSprite;
	
	private Vector3 _originalPosition;
	private Color _originalColor;
	/// <summary>
	/// Created empty in Start and only filled when the tutorial runs; it is killed on a press.
	/// </summary>
	private Sequence _glowSequence;
	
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
		_glowSequence = DOTween.Sequence();
		
		// Placed 25 units in from the negative camera half-width, as the other buttons are.
		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 25, transform.localPosition.y, transform.localPosition.z);
		_originalPosition = transform.localPosition;
		_originalColor = _spriteRenderer.color;
		
		if (LevelManager.Instance.IsNeedTutorial)
		{
			transform.DOShakePosition(1.5f, 3, 10, 90, false, true).SetLoops(-1);
			// Pulses to opaque white and back to the original colour, 1 s each way, with no end.
			_glowSequence.Append(_spriteRenderer.DOColor(new Color(1f, 1f, 1f, 1f), 1));
			_glowSequence.Append(_spriteRenderer.DOColor(_originalColor, 1));
			_glowSequence.SetLoops(-1);
		}
	}
	
	public event Action<bool> Event_TorchPressedOrReleased;

	private void Update()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
		
			LayerMask clickableLayerMask = (1 << LayerMask.NameToLayer("Torch"));
			var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero, 0, clickableLayerMask);
		
			if (hit.collider != null && touch.phase == TouchPhase.Began)
			{
				Event_TorchPressedOrReleased?.Invoke(true);
				
				// Removes the toggle-light hint when it still exists.
				if (ToggleLightText.Instance != null && ToggleLightText.Instance.gameObject != null)
					Destroy(ToggleLightText.Instance.gameObject);
				
				// Stops the tutorial shake and glow and restores the original colour before the
				// pressed sprite is shown.
				transform.DOKill();

				_glowSequence.Kill();
				_spriteRenderer.color = _originalColor;

				_spriteRenderer.sprite = _pressedSprite;
			}
			
			// A release is reported only if the touch ends over the torch; a finger that slides
			// off before lifting raises no false event.
			if (hit.collider != null && touch.phase == TouchPhase.Ended)
			{
				Event_TorchPressedOrReleased?.Invoke(false);
				_spriteRenderer.sprite = _releasedSprite;	
			}
		}
	}

	private IEnumerator buttonPressedRoutine()
	{
		transform.DOKill();
		_spriteRenderer.sprite = _pressedSprite;
		yield return new WaitForSeconds(0.2f);
		_spriteRenderer.sprite = _releasedSprite;
	}

	/// <summary>
	/// Re-enables the collider and the object, which HideImmediately turns off, and kills any
	/// running tween before sliding back.
	/// </summary>
	public void Show()
	{
		if (GameLight.Instance.IsAlwaysOn)
			return;
		
		_collider.enabled = true;
		gameObject.SetActive(true);
		transform.DOKill();
		transform.DOLocalMove(_originalPosition, 1);
		_spriteRenderer.sprite = _releasedSprite;
	}

	public void Hide()
	{
		transform.DOKill();
		// The collider goes off at once, so the raycast stops hitting the torch during the 1 s
		// slide down.
		_collider.enabled = false;
		transform.DOLocalMove(_originalPosition + new Vector3(0, -75), 1);
		_spriteRenderer.sprite = _releasedSprite;
	}
	
	/// <summary>
	/// Deactivating the object stops Update as well, and only Show brings it back.
	/// </summary>
	public void HideImmediately()
	{
		transform.DOKill();
		_collider.enabled = false;
		gameObject.SetActive(false);
	}
}
