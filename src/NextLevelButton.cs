/*
 * Pulsing button on the end-of-level window. A click stops its scale loop and shows the pressed
 * sprite, and after 0.2 seconds it sets IsContinue, which lets EndgameWindow.Show finish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class NextLevelButton : MonoBehaviour
{
	[SerializeField]
	private Sprite _pressedSprite;
	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private AudioClip _clickSound;

	void Start()
	{
		transform.DOScale(1.1f, 0.25f).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnMouseDown()
	{
		StartCoroutine(onClickRoutine());
	}

	private IEnumerator onClickRoutine()
	{
		transform.DOKill();
		Singleton<SoundManager>.Instance.Play(_clickSound, 1);
		_spriteRenderer.sprite = _pressedSprite;

		yield return new WaitForSeconds(0.2f);

		EndgameWindow.Instance.IsContinue = true;
	}
}
