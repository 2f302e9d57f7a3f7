/*
 * Plays the end-game sequence as one coroutine started from Start. After the screen fade-in, the
 * player walks ten tiles right, the Animator stops, the win sound plays, and sprite frames are
 * then set by hand with fixed waits. Finally the player tweens up to y = orthographicSize + 5
 * while flipping frames, and the two end sprites fade to white one after another.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EndGamePlayer : MonoBehaviour
{
	[SerializeField] private ScreenFade screenFade;
	[SerializeField] private Animator animator;
	[SerializeField] private SpriteRenderer spriteRenderer;
	
	[SerializeField] private AudioClip winSound;

	[SerializeField] private Sprite[] playerFrames;
	[SerializeField] private SpriteRenderer end1;
	[SerializeField] private SpriteRenderer end2;
	
	private void Start()
	{
		StartCoroutine(PlayEndAnim());
	}
	
	
	private IEnumerator PlayEndAnim()
	{
		yield return screenFade.FadeIn();

		animator.SetTrigger("MoveRight");
		// Each step waits for its 0.3 s tween to finish, so the walk takes 3 s and covers 10 *
		// Player.TileWidth.
		for (int i = 0; i < 10; ++i)
			yield return transform.DOMoveX(transform.position.x + Player.TileWidth, 0.3f).SetEase(Ease.InOutQuad).WaitForCompletion();
		
		animator.SetTrigger("MoveDown");
		
		yield return new WaitForSeconds(1f);
		// With the Animator off, it no longer drives the sprite, so the frames assigned below stay
		// visible.
		animator.enabled = false;
		
		spriteRenderer.sprite = playerFrames[1];
		
		SoundManager.Instance.Play(winSound, 0.25f);

		yield return new WaitForSeconds(1f / 0.75f);

		// Indices into playerFrames, each shown for one second, so playerFrames needs at least
		// eleven entries.
		var lookUpFrames = new[] {1, 10, 10, 10, 10, 1, 1, 9, 9, 9, 9};
		foreach (var frame in lookUpFrames)
		{
			spriteRenderer.sprite = playerFrames[frame];
			yield return new WaitForSeconds(1f);
		}

		// This tween is not awaited. It runs for 7 s while the loop below shows four frames at
		// 0.25 s each, seven times, which also takes 7 s.
		transform.DOMoveY(Camera.main.orthographicSize + 5, 7).SetEase(Ease.InExpo);
		for (int i = 0; i < 7; ++i)
		{
			spriteRenderer.sprite = playerFrames[3];
			yield return new WaitForSeconds(0.25f);
			spriteRenderer.sprite = playerFrames[5];
			yield return new WaitForSeconds(0.25f);
			spriteRenderer.sprite = playerFrames[7];
			yield return new WaitForSeconds(0.25f);
			spriteRenderer.sprite = playerFrames[9];
			yield return new WaitForSeconds(0.25f);			
		}
		
		yield return new WaitForSeconds(2f);
		end1.DOColor(Color.white, 3);

		yield return new WaitForSeconds(2f);
		end2.DOColor(Color.white, 0.5f);
	}
}
