/*
 * Fades a black sprite either from opaque to clear (FadeIn) or from clear to opaque (FadeOut).
 * Each fade sets its start colour first and runs a 0.5-second cubic DOTween tween that the
 * coroutine waits out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ScreenFade : MonoBehaviour {

    private SpriteRenderer spriteRenderer;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public IEnumerator FadeIn() {
        spriteRenderer.color = new Color(0f, 0f, 0f, 1f);
        yield return spriteRenderer.DOColor(new Color(0f, 0f, 0f, 0f), 0.5f).SetEase(Ease.OutCubic).WaitForCompletion();
    }
    public IEnumerator FadeOut() {
        spriteRenderer.color = new Color(0f, 0f, 0f, 0f);
        yield return spriteRenderer.DOColor(new Color(0f, 0f, 0f, 1f), 0.5f).SetEase(Ease.OutCubic).WaitForCompletion();
    }
}
