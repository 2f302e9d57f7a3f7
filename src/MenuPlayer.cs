/*
 * Drives a menu avatar that steps one tile at a time from arrow keys or Controller.Direction,
 * tweening with DOTween and blocking input until each step ends. When a step lands on a tagged
 * torch, Win plays the win animation and sound, waits, fades the screen out and then runs a
 * callback that loads the chosen scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class MenuPlayer : MonoBehaviour
{
    [SerializeField] private Tilemap tilemap;
    [SerializeField] private AudioClip winAudio;
    [SerializeField] private ScreenFade screenFade;
    [SerializeField] private AudioClip step1Audio;
    [SerializeField] private AudioClip step2Audio;

    private Animator animator;
    private Collider2D collider;

    private bool canMove;
    private bool winning;
    private bool nextStepSound;

    private void Start()
    {
        animator = GetComponent<Animator>();

        canMove = true;
        winning = false;
        StartCoroutine(screenFade.FadeIn());
    }

    private void Update()
    {
        // Every trigger is cleared each frame, so only triggers set later in this Update stay
        // active; this is why Win is set again every frame while winning.
        foreach (var parameter in animator.parameters)
        {
            animator.ResetTrigger(parameter.nameHash);
        }

        if (canMove)
        {
            // Directions are checked in the order right, left, up, down, so only one move starts
            // per frame.
            if (Input.GetKey(KeyCode.RightArrow) ||
                Controller.Direction == Controller.ControllerDirection.Right)
            {
                Move(1, 0, "Right");
            }
            else if (Input.GetKey(KeyCode.LeftArrow) ||
                     Controller.Direction == Controller.ControllerDirection.Left)
            {
                Move(-1, 0, "Left");
            }
            else if (Input.GetKey(KeyCode.UpArrow) || Controller.Direction == Controller.ControllerDirection.Up)
            {
                Move(0, 1, "Up");
            }
            else if (Input.GetKey(KeyCode.DownArrow) ||
                     Controller.Direction == Controller.ControllerDirection.Down)
            {
                Move(0, -1, "Down");
            }
        }

        if (winning)
        {
            animator.SetTrigger("Win");
        }
    }

    private void Move(int x, int y, string animation)
    {
        // The animation trigger fires even when the target tile is blocked, so the avatar faces
        // the pressed direction without moving.
        animator.SetTrigger($"Move{animation}");

        var moveTarget = transform.position + new Vector3(x * Player.TileWidth, y * Player.TileHeight, 0);

        if (IsTileReachable(moveTarget))
        {
            transform.DOMove(moveTarget, 0.3f).SetEase(Ease.InOutQuad).OnComplete(DoneMove);
            canMove = false;
            PlayStepSound();
        }
    }

    private void PlayStepSound()
    {
        // nextStepSound starts false, so the first step plays step2Audio and later steps
        // alternate.
        Singleton<SoundManager>.Instance.Play(nextStepSound ? step1Audio : step2Audio, 0.25f);
        nextStepSound = !nextStepSound;
    }

    /// <summary>
    /// Any tile at the target cell counts as walkable; an empty cell returns null and blocks the
    /// step.
    /// </summary>
    private bool IsTileReachable(Vector3 moveTarget)
    {
        return tilemap.GetTile(tilemap.WorldToCell(moveTarget)) != null;
    }

    private void DoneMove()
    {
        canMove = true;

        // Only the single collider returned for the new position is checked against the torch
        // tags.
        var overlapPoint = Physics2D.OverlapPoint(transform.position);
        if (overlapPoint)
        {
            if (overlapPoint.CompareTag("PlayTorch"))
            {
                Play();
            }

            if (overlapPoint.CompareTag("ClassicTorch"))
            {
                PlayClassic();
            }

            if (overlapPoint.CompareTag("HubTorch"))
            {
                PlayHub();
            }
        }
    }

    private void Play()
    {
        StartCoroutine(Win(() =>
        {
            // Opens the Game scene in custom mode with the level named Hub, whereas PlayHub loads
            // the Hub scene itself.
            LevelManager.GameModeToPlay = LevelManager.GameMode.Custom;
            LevelManager.CustomLevelNameToPlay = "Hub";
            SceneManager.LoadScene("Game");
        }));
    }

    private void PlayClassic()
    {
        StartCoroutine(Win(() =>
        {
            LevelManager.GameModeToPlay = LevelManager.GameMode.Classic;
            LevelManager.LevelToPlay = DataManager.Instance.ClassicLevel;
            SceneManager.LoadScene("Game");
        }));
    }

    private IEnumerator Win(System.Action onComplete)
    {
        // canMove stays false from here on, so no further step or torch can start a second
        // transition.
        canMove = false;
        winning = true;
        animator.SetTrigger($"Win");
        Singleton<SoundManager>.Instance.Play(winAudio, 0.1f);

        yield return new WaitForSeconds(2);

        yield return screenFade.FadeOut();

        onComplete();
    }

    private void PlayHub()
    {
        StartCoroutine(Win(() => { SceneManager.LoadScene("Hub"); }));
    }
}
