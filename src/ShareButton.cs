/*
 * Runs a share button placed near the left of the camera view. It slides in and out through Show
 * and Hide unless IsConstButton is set. A touch over its layer captures the screen and hands the
 * image to NativeShare with a message. The capture is not ready at once, so a coroutine flashes
 * the pressed sprite, polls until the file exists, then shares and records analytics. A separate
 * path, Screenshot, reads the pixels itself at the end of the frame, saves a timestamped PNG and
 * shares that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ShareButton : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static ShareButton Instance;
	
	[SerializeField] private SpriteRenderer _spriteRenderer;
	[SerializeField] private Sprite _cameraReleased;
	[SerializeField] private Sprite _cameraPressed;
	
	[SerializeField] private AudioClip _cameraSound;
	
	/// <summary>
	/// The share path reuses this one name, so ShareScreenshotWithText deletes any old file before
	/// capturing.
	/// </summary>
	public string ScreenshotName = "screenshot.png";
	
	
	private Vector3 _originalPosition;
	
	public bool IsConstButton;
	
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
		// orthographicSize * aspect is the camera's half-width, so with size 50 and aspect 1.5, x
		// becomes -75 + 15 = -60.
		transform.localPosition = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 15, transform.localPosition.y, transform.localPosition.z);
		_originalPosition = transform.localPosition;
		// _originalPosition is the shown spot; a non-constant button starts 50 units higher, and
		// Show tweens it down to that spot.
		if (!IsConstButton)
			transform.localPosition += new Vector3(0, 50);
	}

	private void Update()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
		
			// A raycast with zero direction and distance only tests the colliders under the touch
			// point on the ShareButton layer.
			LayerMask clickableLayerMask = (1 << LayerMask.NameToLayer("ShareButton"));
			var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero, 0, clickableLayerMask);
		
			if (hit.collider != null && touch.phase == TouchPhase.Began)
			{
				SoundManager.Instance.Play(_cameraSound, 1);
				// A constant button shares a general line; the pop-up button names the secret that
				// NotificationWindow currently holds.
				var text = IsConstButton
					? "Check out all the secrets I found at The Cave of Lights! https://studio.example/TheCaveOfLights/"
					: "I found the secret '" + NotificationWindow.Instance.CurrentSecretName + "' at The Cave of Lights! https://studio.example/TheCaveOfLights/";
				ShareScreenshotWithText(text);
			}
		}
	}
	
	public void Show() 
	{
		if (IsConstButton)
			return;

		transform.DOLocalMove(_originalPosition, 1);
	}

	public void Hide()
	{
		if (IsConstButton)
			return;

		transform.DOLocalMove(_originalPosition + new Vector3(0, 50), 1);
	}
	
	public void ShareScreenshotWithText(string text)
	{
		string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;

		// The coroutine waits for the file to appear, so a leftover file would let it share the
		// previous image at once.
		if (System.IO.File.Exists(screenShotPath))
			System.IO.File.Delete(screenShotPath);

		// On mobile platforms, Unity places a relative name under persistentDataPath, which
		// matches screenShotPath. The file is written after this call returns, which is why
		// delayedShare polls for it.
		ScreenCapture.CaptureScreenshot(ScreenshotName);
		StartCoroutine(delayedShare(screenShotPath, text));
	}

	private IEnumerator delayedShare(string screenShotPath, string text)
	{
		_spriteRenderer.sprite = _cameraPressed;
		
		yield return new WaitForSeconds(0.25f);

		_spriteRenderer.sprite = _cameraReleased;
		
		// Polls every 0.05 s; if the file never appears, the coroutine keeps waiting and nothing
		// is shared.
		while (!System.IO.File.Exists(screenShotPath))
			yield return new WaitForSeconds(0.05f);

		NativeShare.Share(text, screenShotPath, string.Empty, string.Empty, "image/png", true, string.Empty);
		
		
		Analytics.Shared();
	}
	
	
	
	//Screenshot Image
	float width { get { return Screen.width; } }
	float height { get { return Screen.height; } }

	public void Screenshot()
	{
		StartCoroutine(GetScreenshot());
	}
	
	public IEnumerator GetScreenshot()
	{
		// Waiting for the end of the frame lets rendering finish before ReadPixels copies the
		// whole screen into an ARGB32 texture without mipmaps.
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D((int)width, (int)height, TextureFormat.ARGB32, false);
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
		screenshot.Apply();
		Save_Screenshot(screenshot);
	}

	private void Save_Screenshot(Texture2D screenshot)
	{
		// Timestamped names keep every capture; Clear_SavedScreenShots deletes them, along with
		// every other PNG in the folder.
		string screenShotPath = Application.persistentDataPath + "/" + DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss") + "_" + ScreenshotName;
		System.IO.File.WriteAllBytes(screenShotPath, screenshot.EncodeToPNG());
		StartCoroutine(DelayedShare_Image( screenShotPath));
	}

	public void Clear_SavedScreenShots()
	{
		var path = Application.persistentDataPath;
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);
		foreach (System.IO.FileInfo file in di.GetFiles(("*.png")))
			file.Delete();
	}

	private IEnumerator DelayedShare_Image(string screenShotPath)
	{
		while (!System.IO.File.Exists(screenShotPath))
			yield return new WaitForSeconds(0.05f);

		NativeShare_Image(screenShotPath);
	}

	private void NativeShare_Image(string screenShotPath)
	{
		string message = string.Empty;
		string subject = string.Empty;
		string url = string.Empty;
		string chooserText = "Select sharing app";

		subject = "Test subject.";
		message = "Test text";

		NativeShare.Share( message, screenShotPath, url, subject, "image/png", true, chooserText);
	}
}
