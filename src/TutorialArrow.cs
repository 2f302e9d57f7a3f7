using DG.Tweening;
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		// The three yoyo tweens share one duration and ease, so the bounce and squash stay in
		// step.
		transform.DOLocalMoveY(transform.localPosition.y + 10, 0.25f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		transform.DOScaleY(0.75f, 0.25f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		transform.DOScaleX(1.25f, 0.25f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
