/*
 * Moves the player one tile at a time from arrow keys or the on-screen Controller: Update starts a
 * move only while canMove is true, Move tweens toward the target and clears canMove, and DoneMove
 * restores it and reports the entered tile. Slippery tiles chain moves in one direction, blocked
 * moves play a throttled sound and may break walls, and Die and Win hide the UI and stop input.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Player : MonoBehaviour
{
    [SerializeField] private ParticleSystem deathParticles = null;
    [SerializeField] private Animator animator = null;
    [SerializeField] private SpriteRenderer spriteRenderer = null;
    [SerializeField] private LevelManager level = null;
    [SerializeField] private AudioClip deathAudio = null;
    [SerializeField] private AudioClip winAudio = null;
    [SerializeField] private AudioClip step1Audio = null;
    [SerializeField] private AudioClip step2Audio = null;
    [SerializeField] private AudioClip blockedAudio = null;
    [SerializeField] private AudioClip slippingAudio = null;
    [SerializeField] private GameObject _littleHeartPrefab = null;
    [SerializeField] private GameObject _fireflyPrefab = null;
    /// <summary>
    /// World size of one tile; a step right from (0,0) targets (11,0), a step up targets (0,9).
    /// </summary>
    public const float TileWidth = 11f;
    public const float TileHeight = 9f;
    bool canMove;
    bool winning;
    private bool _isHaveThePowerOfLove = false;
    private bool _isHaveThePowerOfFireflies = false;

    /// <summary>
    /// Cooldown left before the blocked sound may play again; set to 0.5 seconds each time it
    /// plays.
    /// </summary>
    private float _timeToAllowPlayBlockSound = 0;
    private bool _isBlockSoundCanPlayed = true;

    private void Start()
    {
        canMove = true;
        winning = false;
        // Both powers are read once here, so gaining one mid-level has no effect on this player
        // instance.
        _isHaveThePowerOfLove = DataManager.Instance.IsHavePowerOfLove;
        _isHaveThePowerOfFireflies = DataManager.Instance.IsHaveFireFliesPower;
        StartCoroutine(PowerOfLoveEffect());
    }

    private void Update()
    {
        if (_timeToAllowPlayBlockSound > 0)
        {
            _timeToAllowPlayBlockSound -= Time.deltaTime;
            _isBlockSoundCanPlayed = false;
        }
        else
        {
            _isBlockSoundCanPlayed = true;
        }

        // Clearing every trigger each frame keeps move triggers from piling up, so only triggers
        // set in this frame fire.
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            animator.ResetTrigger(param.nameHash);
        }
        if (canMove)
        {
            // Directions are checked in the order right, left, up, down, so the first held one
            // wins.
            if (Input.GetKey(KeyCode.RightArrow) || Controller.Direction == Controller.ControllerDirection.Right)
                Move(1, 0, "Right");
            else if (Input.GetKey(KeyCode.LeftArrow) || Controller.Direction == Controller.ControllerDirection.Left)
                Move(-1, 0, "Left");
            else if (Input.GetKey(KeyCode.UpArrow) || Controller.Direction == Controller.ControllerDirection.Up)
                Move(0, 1, "Up");
            else if (Input.GetKey(KeyCode.DownArrow) || Controller.Direction == Controller.ControllerDirection.Down)
                Move(0, -1, "Down");
        }
        
        if (winning)
        {
            animator.SetTrigger("Win");
        }
    }

    IEnumerator PowerOfLoveEffect()
    {
        // Spawns a heart up to 3 units off on each axis every 0.75 to 3 seconds; each rises 10
        // units while fading out over one second and is destroyed at the end.
        while (_isHaveThePowerOfLove && _littleHeartPrefab != null)
        {
            var randomError = new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f));
            GameObject littleHeart = Instantiate(_littleHeartPrefab, this.transform.position + randomError, Quaternion.identity);
            littleHeart.transform.DOMoveY(littleHeart.transform.position.y + 10, 1f);
            littleHeart.GetComponent<SpriteRenderer>().DOColor(Color.clear, 1);
            Destroy(littleHeart, 1f);

            yield return new WaitForSeconds(Random.Range(0.75f, 3f));
        }
    }

    private void createFirefly()
    {
        if (_fireflyPrefab == null)
        {
            return;
        }

        if (GameLight.Instance.IsAlwaysOn)
        {
            return;
        }

        var randomError = new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f));
        GameObject fireFly = Instantiate(_fireflyPrefab, this.transform.position + randomError, Quaternion.identity);
        fireFly.transform.DOShakePosition(1.5f, 1f, 10, 90, false, false).SetLoops(-1);
        fireFly.GetComponent<SpriteRenderer>().DOColor(Color.clear, Random.Range(1f, 2.5f)).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public void Die()
    {
        #region Hide All UI
        if (CheckEscapeKey.Instance != null)
        {
            CheckEscapeKey.Instance.Hide();
        }

        if (WatchAdButton.Instance != null)
        {
            WatchAdButton.Instance.Hide();
        }

        if (Controller.Instance != null)
        {
            Controller.Instance.Hide();
        }

        if (Torch.Instance != null)
        {
            Torch.Instance.Hide();
        }

        if (WatchAdButton.Instance != null)
        {
            WatchAdButton.Instance.Hide();
        }
        #endregion

        // Every death counts; at GameSettings.DeathsCountToShowAd, or on any death inside a
        // present level, the counter resets and an ad shows unless ads are switched off.
        DataManager.Instance.Deaths++;

        if (DataManager.Instance.Deaths >= GameSettings.DeathsCountToShowAd || LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
        {
            DataManager.Instance.Deaths = 0;
            if (!DataManager.Instance.IsNoAds)
            {
                Ads.ShowDeathAd(null);
            }
        }

        deathParticles.transform.position = transform.position;
        deathParticles.Play();

        spriteRenderer.DOColor(new Color(1, 1, 1, 0), 0.5f).SetEase(Ease.OutExpo);
        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCirc);
        SoundManager.Instance.Play(deathAudio, .15f);

        // Stops Update from starting new moves; the fade and the shrink to nothing take half a
        // second.
        canMove = false;
    }

    public Coroutine Win()
    {
        #region Hide All UI
        if (CheckEscapeKey.Instance != null)
        {
            CheckEscapeKey.Instance.Hide();
        }

        if (WatchAdButton.Instance != null)
        {
            WatchAdButton.Instance.Hide();
        }

        if (Controller.Instance != null)
        {
            Controller.Instance.Hide();
        }

        if (Torch.Instance != null)
        {
            Torch.Instance.Hide();
        }

        if (WatchAdButton.Instance != null)
        {
            WatchAdButton.Instance.Hide();
        }
        #endregion

        // Returned so callers can yield on it; it finishes about two seconds after the win sound.
        return StartCoroutine(WinInternal());
    }

    IEnumerator WinInternal()
    {
        // Setting winning makes Update fire the Win trigger every frame from now on, after its
        // trigger reset.
        winning = true;
        canMove = false;
        yield return null;

        SoundManager.Instance.Play(winAudio, .1f);
        yield return new WaitForSeconds(2f);
    }

    void Move(int x, int y, string animation)
    {
        animator.SetTrigger("Move" + animation);

        var targetPosition = transform.position + new Vector3(x * TileWidth, y * TileHeight, 0);
        if (!level.IsTileBlocked(targetPosition))
        {
            // True for a non-slippery tile or when ice walking is unlocked; false means the player
            // slides.
            var isWalkable = !level.IsTileSlippery(targetPosition) || DataManager.Instance.IsCanWalkOnIce;
            var tweener = transform.DOMove(targetPosition, isWalkable ? 0.3f : 0.1f);
            if (isWalkable)
            {
                tweener.SetEase(Ease.InOutQuad);
                tweener.OnComplete(DoneMove);
            }
            else
            {
                tweener.SetEase(Ease.Linear);
                // On ice each 0.1-second linear step calls Move again in the same direction, so
                // the player keeps sliding until a blocked tile ends the chain; DoneMove is not
                // called for the tiles crossed.
                tweener.OnComplete(()=> { Move(x, y, animation); });
                SoundManager.Instance.Play(slippingAudio, .1f);
            }
            if (_isHaveThePowerOfFireflies)
            {
                createFirefly();
            }
            // Cleared after the tween starts so Update ignores input until DoneMove or the slide
            // ends.
            canMove = false;
            PlayStepSound();
        }
        else
        {
            // Leaves the player in place and ready, so the key is tried again next frame; wall
            // breaking is attempted on the blocked target.
            canMove = true;
            if (_isBlockSoundCanPlayed)
            {
                SoundManager.Instance.Play(blockedAudio, .25f);
                _timeToAllowPlayBlockSound = 0.5f;
            }
            if (DataManager.Instance.IsCanBreakWalls)
            {
                LevelManager.Instance.TryBreakWall(targetPosition);
            }
        }
    }

    bool nextStepSound = false;
    void PlayStepSound()
    {
        // Alternates two step sounds; the first step plays step2Audio since the flag starts false.
        SoundManager.Instance.Play(nextStepSound ? step1Audio : step2Audio, 0.25f);
        nextStepSound = !nextStepSound;
    }

    void DoneMove()
    {
        // Re-enables input, then reports the entered tile to the level so its object can react.
        canMove = true;
        level.PlayerSteppedOn(transform.position);
    }

    public bool IsStanding => canMove;
}
