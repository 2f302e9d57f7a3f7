/*
 * On-screen directional pad that raycasts every touch against the Controller layer each frame. It
 * picks the direction whose probe point lies closest to the touch, shows the matching pressed
 * sprite and publishes the result in the static Direction. In the Menu scene it first loops a
 * right-press animation as a tutorial until the pad is touched. Show and Hide slide it to its home
 * position, or 75 units below it, and enable or disable the collider.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Controller : MonoBehaviour
{
	public enum ControllerDirection
	{
		NONE,
		Up,
		Down,
		Right,
		Left
	}

	public static Controller Instance;
	public static ControllerDirection Direction;

	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private Collider2D _collider;
	[SerializeField]
	private Sprite _nonePressedSprite;
	[SerializeField]
	private Sprite _rightPressedSprite;
	[SerializeField]
	private Sprite _leftPressedSprite;
	[SerializeField]
	private Sprite _downPressedSprite;
	[SerializeField]
	private Sprite _upPressedSprite;

	/// <summary>
	/// The four probe points lie half the collider's height or width from the transform position,
	/// and each touch is assigned to the nearest one.
	/// </summary>
	private Vector2 UpPoint
	{
		get
		{
			return transform.position + _halfColliderSizeY;
		}
	}

	private Vector2 DownPoint
	{
		get
		{
			return transform.position - _halfColliderSizeY;
		}
	}

	private Vector2 RightPoint
	{
		get
		{
			return transform.position + _halfColliderSizeX;
		}
	}

	private Vector2 LeftPoint
	{
		get
		{
			return transform.position - _halfColliderSizeX;
		}
	}

	/// <summary>
	/// Half-sizes are measured once in Start from the collider's world bounds; the probe points
	/// follow the transform afterwards.
	/// </summary>
	private Vector3 _halfColliderSizeX;
	private Vector3 _halfColliderSizeY;
	private Vector3 _originalPosition;
	private bool _isInTutorialMode = false;

	private void Awake()
	{
		if(Instance == null)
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
		// The pad sits 30 units inside the right edge, and that spot becomes the home position
		// that Show and Hide use.
		transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect - 30, transform.localPosition.y, transform.localPosition.z);
		_originalPosition = transform.localPosition;
		_halfColliderSizeX = new Vector3(_collider.bounds.size.x / 2, 0, 0);
		_halfColliderSizeY = new Vector3(0, _collider.bounds.size.y / 2, 0);

		if(SceneManager.GetActiveScene().name == "Menu")
		{
			_isInTutorialMode = true;
			StartCoroutine(TutorialRoutine());
		}
	}

	private IEnumerator TutorialRoutine()
	{
		while (true)
		{
			if(!_isInTutorialMode)
			{
				_spriteRenderer.sprite = _nonePressedSprite;
				yield break;
			}

			_spriteRenderer.sprite = _rightPressedSprite;
			yield return new WaitForSeconds(0.25f);
			_spriteRenderer.sprite = _nonePressedSprite;
			yield return new WaitForSeconds(0.25f);
		}
	}

	private void Update()
	{
		dPadInput();
	}

	private void dPadInput()
	{
		// Starts as NONE every frame, so once the tutorial is over, a frame with no touch on the
		// pad resets the sprite and sets Direction to NONE.
		ControllerDirection dir = ControllerDirection.NONE;

		for (var i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			var ray = Camera.main.ScreenToWorldPoint(touch.position);
			var layerMask = 1 << LayerMask.NameToLayer("Controller");
			var hit = Physics2D.Raycast(ray, Vector2.zero, 0, layerMask);

			if (hit.collider != null)
			{
				// Any touch on the pad ends the tutorial and stops its loop, the pad's only coroutine.
				_isInTutorialMode = false;
				StopAllCoroutines();

				// Example: with probes at (0,10), (0,-10), (10,0) and (-10,0), a touch at (6,2) is
				// 10 from Up, 13.4 from Down, 4.5 from Right and 16.1 from Left, so Right wins.
				// Ties keep the earlier check because the comparison is strict, and a later touch
				// on the pad overwrites an earlier one.
				var distToPoint = float.MaxValue;

				if (Vector2.Distance(hit.point, UpPoint) < distToPoint)
				{
					distToPoint = Vector2.Distance(hit.point, UpPoint);
					dir = Controller.ControllerDirection.Up;
				}
				if (Vector2.Distance(hit.point, DownPoint) < distToPoint)
				{
					distToPoint = Vector2.Distance(hit.point, DownPoint);
					dir = Controller.ControllerDirection.Down;
				}
				if (Vector2.Distance(hit.point, RightPoint) < distToPoint)
				{
					distToPoint = Vector2.Distance(hit.point, RightPoint);
					dir = Controller.ControllerDirection.Right;
				}
				if (Vector2.Distance(hit.point, LeftPoint) < distToPoint)
				{
					distToPoint = Vector2.Distance(hit.point, LeftPoint);
					dir = Controller.ControllerDirection.Left;
				}
			}
		}

		// While the tutorial runs, its animated sprite is left alone and Direction keeps its
		// previous value.
		if(_isInTutorialMode)
		{
			return;
		}

		switch (dir)
		{
			case ControllerDirection.NONE:
				_spriteRenderer.sprite = _nonePressedSprite;
				break;
			case ControllerDirection.Up:
				_spriteRenderer.sprite = _upPressedSprite;
				break;
			case ControllerDirection.Down:
				_spriteRenderer.sprite = _downPressedSprite;
				break;
			case ControllerDirection.Right:
				_spriteRenderer.sprite = _rightPressedSprite;
				break;
			case ControllerDirection.Left:
				_spriteRenderer.sprite = _leftPressedSprite;
				break;
			default:
				_spriteRenderer.sprite = _nonePressedSprite;
				break;
		}

		Controller.Direction = dir;
	}

	public void Show()
	{
		_collider.enabled = true;
		transform.DOLocalMove(_originalPosition, 1);
	}

	public void Hide()
	{
		_collider.enabled = false;
		transform.DOLocalMove(_originalPosition + new Vector3(0, -75, 0), 1);
	}
}
