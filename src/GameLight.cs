/*
 * Runs the player's limited light, a budget of seconds in lightLeft that drains each frame while
 * the light is on. The light is switched by the Torch press/release event or by the Space key.
 * Each switch tweens the public Light value to 1 or 0 over 0.3 seconds, first killing any
 * unfinished tween so two tweens never both drive Light. When the budget reaches zero the light is
 * forced off and an ad button may be shown. In the hub, StayAlwaysOn pins the light at full, hides
 * the child renderers and deactivates the object once its tween ends.
 */
using DG.Tweening;
using UnityEngine;

public class GameLight : MonoBehaviour
{
    public static GameLight Instance;

    private bool turnedOn;
    /// <summary>
    /// Holds the tween most recently started by TweenLight, so the next switch can kill it if it is
    /// still running.
    /// </summary>
    private Tweener lightTweener;
    private bool alwaysOn;
    /// <summary>
    /// Serves as both the starting budget and the divisor of LightPrecentLeft.
    /// </summary>
    private const float MaxLightTime = 10f;

    [SerializeField] private AudioClip _torchStart;
    [SerializeField] private AudioClip _torchStop;

    public bool IsLightOn
    {
        get
        {
            // Checked first because Start resets turnedOn to false after Awake's StayAlwaysOn set
            // it true in the hub.
            if (IsAlwaysOn)
            {
                return true;
            }
            return turnedOn;
        }
    }

    public float lightLeft { get; private set; }
    public float Light { get; private set; }

    public bool IsAlwaysOn
    {
        get
        {
            return alwaysOn;
        }
    }

    private void Awake()
    {
        Instance = this;
        Light = 0f;
        lightTweener = null;
        alwaysOn = false;

        if (LevelManager.IsInHub)
        {
            StayAlwaysOn();
        }
    }

    private void Start()
    {
        turnedOn = false;
        lightLeft = MaxLightTime;
        Torch.Instance.Event_TorchPressedOrReleased += TorchButtonPressedOrReleased;
    }

    public void AddLight(float amount)
    {
        lightLeft += amount;
    }

    private void TorchButtonPressedOrReleased(bool isPressed)
    {
        // With an empty budget or after a loss, presses and releases are ignored, so the light
        // stays off until AddLight raises lightLeft above zero.
        if (lightLeft <= 0f || LevelManager.Instance.Lost)
        {
            return;
        }

        if (isPressed)
        {
            turnedOn = true;
            SoundManager.Instance.Play(_torchStart, 1f);
            TweenLight(1f);
        }
        else
        {
            turnedOn = false;
            SoundManager.Instance.Play(_torchStop, 1f);
            TweenLight(0f);
        }
    }

    private void Update()
    {
        if (alwaysOn)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (lightLeft > 0 && !LevelManager.Instance.Lost)
            {
                turnedOn = !turnedOn;
                SoundManager.Instance.Play(turnedOn ? _torchStart : _torchStop, 1f);
                TweenLight(turnedOn ? 1f : 0f);
            }
        }

        if (turnedOn)
        {
            // At 60 frames per second each frame removes about 0.0167, so the 10-second starting
            // budget lasts about 600 frames of light.
            lightLeft -= Time.deltaTime;
            if (lightLeft <= 0)
            {
                // With the NoAds flag set, the button is shown without asking for ad availability;
                // otherwise it is shown only when a more-light ad is available.
                if (!DataManager.Instance.IsNoAds)
                {
                    if (Ads.IsMoreLightAdAvailable())
                    {
                        WatchAdButton.Instance.Show();
                    }
                }
                else
                {
                    WatchAdButton.Instance.Show();
                }

                // Clamping at zero keeps LightPrecentLeft from going negative, which would flip
                // the fill bar.
                lightLeft = 0;
                if (turnedOn)
                {
                    turnedOn = false;
                    TweenLight(0f);
                }
            }
        }

        if (Application.isEditor && Input.GetKeyDown(KeyCode.P))
        {
            lightLeft += 999;
        }
    }

    public void TurnOffLight(bool isWithSound = true)
    {
        if (IsAlwaysOn)
        {
            return;
        }
        turnedOn = false;
        if (isWithSound)
        {
            SoundManager.Instance.Play(_torchStop, 1f);
        }
        TweenLight(0f);
    }

    private void TweenLight(float to)
    {
        // Killing an unfinished tween stops the earlier tween from overwriting Light while the new
        // one runs.
        if (lightTweener != null && !lightTweener.IsComplete())
        {
            lightTweener.Kill();
        }
        lightTweener = TweenLightTo(to);
    }

    private Tweener TweenLightTo(float to)
    {
        return DOTween.To(() => Light, v => Light = v, to, 0.3f);
    }

    public void StayAlwaysOn()
    {
        Torch.Instance.HideImmediately();
        turnedOn = true;
        alwaysOn = true;

        var sprs = GetComponentsInChildren<SpriteRenderer>();
        foreach (var spr in sprs)
        {
            spr.enabled = false;
        }
        var meshes = GetComponentsInChildren<MeshRenderer>();
        foreach (var mesh in meshes)
        {
            mesh.enabled = false;
        }

        // This tween is not stored in lightTweener, so TweenLight cannot kill it, and the object
        // deactivates only after Light reaches 1.
        TweenLightTo(1f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public float LightPrecentLeft
    {
        get
        {
            // For example, lightLeft 2.5 gives 0.25; the value can exceed 1 after AddLight or the
            // editor P key.
            return lightLeft / MaxLightTime;
        }
    }

    void SetLight(float v)
    {
        Light = v;
    }
}
