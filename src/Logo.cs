/*
 * Shows a splash screen while the Menu scene loads in the background. The load starts at once but
 * is blocked from activating. The screen waits a second, fades in, holds for the logo time, then
 * fades out, and only after that fade-out does the scene switch. Any key press skips straight to
 * the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {

    [SerializeField]
    private ScreenFade _screenFade;

    private bool _isMoveToNextSceneStarted;

    [SerializeField]
    private float _logoTime = 3f;

    private AsyncOperation sceneLoading;

    private void Awake() {
        fadingOut = false;
    }

    private IEnumerator Start() {
        sceneLoading = SceneManager.LoadSceneAsync("Menu", LoadSceneMode.Single);
        sceneLoading.allowSceneActivation = false;
        yield return new WaitForSeconds(1f);
        yield return _screenFade.FadeIn();
        yield return new WaitForSeconds(_logoTime);
        yield return FadeOut();
    }

    private void Update() {
        if (Input.anyKeyDown) {
            StartCoroutine(FadeOut());
        }
    }

    bool fadingOut;

    private IEnumerator FadeOut() {
        // The flag stops a key press and the timed path from both running the fade and activation.
        if (fadingOut) {
            yield break;
        }

        fadingOut = true;
        yield return _screenFade.FadeOut();

        sceneLoading.allowSceneActivation = true;
    }

}
