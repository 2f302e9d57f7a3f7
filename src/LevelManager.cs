/*
 * Drives one session of the Game scene. Awake turns the static mode and level number into a scene
 * name and loads that level additively; when the editor already has a level scene open, it parses
 * the mode back out of that scene's name instead. Start fades in, builds the object layer and
 * places the player at the PlayerStart marker. During play, other components ask whether cells are
 * walkable, blocking or slippery, report steps and kills, and call Win or Lose. Both report to
 * analytics, and Win then raises stored progress and reloads Game. The mode and level are static,
 * so they survive each reload of Game and pick the level the next Awake loads.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class LevelManager : MonoBehaviour
{
    public enum GameMode
    {
        Classic,
        Extended,
        Custom,
    }

    /// <summary>
    /// Set in Awake, so other components reach the current scene's manager through this static.
    /// </summary>
    public static LevelManager Instance;

    [SerializeField] private Levels levels;
    [SerializeField] private Player player;
    [SerializeField] private ObjectsLayer objectsLayer;
    [SerializeField] private ScreenFade screenFade;
    [SerializeField] private Transform loseTxt;

    private Tilemap tilemap;
    private bool restartingLevel;
    private LevelObject prevSteppedObject;

    /// <summary>
    /// Static, so it keeps its value across reloads of Game; WinRoutine increments it to advance.
    /// </summary>
    public static int LevelToPlay = 1;
    public string LevelName = string.Empty;

    public static GameMode GameModeToPlay;
    public static string CustomLevelNameToPlay;

    public bool Lost
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
        Lost = false;
        restartingLevel = false;
        prevSteppedObject = null;
        
        // In the editor, more than one open scene means a level was opened alongside Game by hand,
        // so nothing is loaded and the mode is inferred instead.
        bool isAlreadyGenerated = Application.isEditor && SceneManager.sceneCount > 1;
        if (isAlreadyGenerated == false)
        {
            LevelName = string.Empty;
            if (GameModeToPlay == GameMode.Classic)
            {
                // The "000" format pads to three digits, so level 7 becomes "Classic007".
                LevelName = "Classic" + LevelToPlay.ToString("000");
            }
            if (GameModeToPlay == GameMode.Extended)
            {
                LevelName = "Extended" + LevelToPlay.ToString("000");
            }
            if (GameModeToPlay == GameMode.Custom)
            {
                LevelName = CustomLevelNameToPlay;
            }
            // A Custom mode with an empty or null CustomLevelNameToPlay ends here, logging an
            // error and loading nothing.
            if (!string.IsNullOrEmpty(LevelName))
            {
                SceneManager.LoadScene(LevelName, LoadSceneMode.Additive);
                // Present levels are reported under the custom name with the stored present level
                // number, not under LevelName.
                if (IsInPresent1)
                {
                    Analytics.InfiniteLevelStart(CustomLevelNameToPlay, DataManager.Instance.Present1Level);
                }
                else if (IsInPresent2)
                {
                    Analytics.InfiniteLevelStart(CustomLevelNameToPlay, DataManager.Instance.Present2Level);
                }
                else
                {
                    Analytics.LevelStart(LevelName);
                }
            }
            else
            {
                Debug.LogError("Invalid level to load!");
            }
        }

        if (isAlreadyGenerated)
        {
            DetectCorrectLevelNumber();
        }
    }

    private void Start()
    {
        StartCoroutine(screenFade.FadeIn());

        objectsLayer.Init();
        // Both lookups depend on objects tagged LevelTilemap and PlayerStart, which come from the
        // loaded level scene.
        tilemap = GameObject.FindGameObjectWithTag("LevelTilemap").GetComponent<Tilemap>();

        player.transform.position = GameObject.FindGameObjectWithTag("PlayerStart").transform.position;
    }

    private void DetectCorrectLevelNumber()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            // Every scene other than Game is parsed; with several, the last one processed sets the
            // final values.
            string sceneName = SceneManager.GetSceneAt(i).name;
            if (sceneName == "Game")
            {
                continue;
            }

            // The reverse of Awake: "Classic007" is Classic level 7, any other name a Custom level.
            LevelName = sceneName;
            int level;
            // A name such as "ClassicBonus" fails TryParse and falls through to Custom.
            if (sceneName.StartsWith("Classic") && int.TryParse(sceneName.Substring("Classic".Length), out level))
            {
                GameModeToPlay = GameMode.Classic;
                LevelToPlay = level;
            }
            else if (sceneName.StartsWith("Extended") && int.TryParse(sceneName.Substring("Extended".Length), out level))
            {
                GameModeToPlay = GameMode.Extended;
                LevelToPlay = level;
            }
            else
            {
                GameModeToPlay = GameMode.Custom;
                CustomLevelNameToPlay = sceneName;
            }
        }
    }

    private void Update()
    {
        // Checked every frame, so a player left standing where there is neither a floor tile nor a
        // walkable object loses.
        VerifyPlayerPosition();

        if (Lost)
        {
            bool isDown = false;
            // The first touch beginning counts the same as a Space press on touch devices.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isDown = true;
            }
            if (Input.GetKeyDown(KeyCode.Space) || isDown)
            {
                // A loss in a present level returns to the hub instead of restarting.
                if (IsInPresent1 || IsInPresent2)
                {
                    StartCoroutine(GoToHub());
                }
                else
                {
                    // Repeated presses during the fade are ignored by the restartingLevel guard
                    // inside RestartLevel, as inside GoToHub.
                    StartCoroutine(RestartLevel());
                }
            }
        }

        if (Application.isEditor && Input.GetKeyDown(KeyCode.O))
        {
            Win();
        }
    }

    private void VerifyPlayerPosition()
    {
        if (player.IsStanding)
        {
            Vector3 pos = player.transform.position;
            LevelObject levelObject = objectsLayer.GetObjectAt(pos);
            // Unity's object-to-bool conversion treats a missing or destroyed object as false.
            bool isWalkableObject = levelObject && levelObject.Walkable;
            if (GetTileAt(pos) == null && !isWalkableObject)
            {
                Lose();
            }
        }
    }

    public IEnumerator GoToHub()
    {
        // The flag blocks a second fade and load while one is already running; it is shared with
        // RestartLevel.
        if (restartingLevel)
        {
            yield break;
        }
        restartingLevel = true;

        yield return screenFade.FadeOut();

        // The statics are set before loading so the next Awake builds the name "Hub" and loads it.
        GameModeToPlay = GameMode.Custom;
        CustomLevelNameToPlay = "Hub";

        SceneManager.LoadScene("Game");
    }

    private IEnumerator RestartLevel()
    {
        if (restartingLevel)
        {
            yield break;
        }
        restartingLevel = true;

        yield return screenFade.FadeOut();
        // The statics are unchanged, so Awake loads the same level again.
        SceneManager.LoadScene("Game");
    }

    public void Win()
    {
        if (IsInPresent1)
        {
            Analytics.InfiniteLevelComplete(CustomLevelNameToPlay, DataManager.Instance.Present1Level, GameLight.Instance.lightLeft);
        }
        else if (IsInPresent2)
        {
            Analytics.InfiniteLevelComplete(CustomLevelNameToPlay, DataManager.Instance.Present2Level, GameLight.Instance.lightLeft);
        }
        else
        {
            Analytics.LevelComplete(LevelName, GameLight.Instance.lightLeft);
        }

        StartCoroutine(WinRoutine());
    }

    private IEnumerator WinRoutine()
    {
        // Waits for the player's win coroutine before progress changes.
        yield return player.Win();

        if (GameModeToPlay == GameMode.Classic)
        {
            LevelToPlay++;
            // Stored progress only rises, so replaying an earlier level never lowers it.
            if (DataManager.Instance.ClassicLevel < LevelToPlay)
            {
                DataManager.Instance.ClassicLevel = LevelToPlay;
            }

            yield return screenFade.FadeOut();
            // For example, with 20 classic levels, winning level 20 makes LevelToPlay 21 and loads
            // ClassicEnd.
            if (LevelToPlay <= levels.ClassicLevelsCount)
            {
                SceneManager.LoadScene("Game");
            }
            else
            {
                SceneManager.LoadScene("ClassicEnd");
            }
        }
        else if (GameModeToPlay == GameMode.Extended)
        {
            LevelToPlay++;
            if (DataManager.Instance.ExtendedLevel < LevelToPlay)
            {
                DataManager.Instance.ExtendedLevel = LevelToPlay;
            }

            if (EndgameWindow.Instance.IsNeedToBeShow)
            {
                yield return EndgameWindow.Instance.Show();
            }
            yield return screenFade.FadeOut();
            // Finishing extended levels 5, 10 and 15 (LevelToPlay 6, 11 and 16) sends the player
            // to the hub instead of the next level.
            if (LevelName != "Hub" && (LevelToPlay == 6 || LevelToPlay == 11 || LevelToPlay == 16))
            {
                GameModeToPlay = GameMode.Custom;
                CustomLevelNameToPlay = "Hub";

                SceneManager.LoadScene("Game");
            }
            else if (LevelToPlay <= levels.ExtendedLevelsCount)
            {
                SceneManager.LoadScene("Game");
            }
            else
            {
                SceneManager.LoadScene("ClassicEnd");
            }
        }
        else if (GameModeToPlay == GameMode.Custom)
        {
            // Statics are untouched, so the same custom level is loaded again.
            yield return screenFade.FadeOut();
            SceneManager.LoadScene("Game");
        }
    }

    public bool IsTileBlocked(Vector3 moveTarget)
    {
        LevelObject obj = objectsLayer.GetObjectAt(moveTarget);
        if (!obj)
        {
            return false;
        }
        return obj.Blocking;
    }

    public void TryBreakWall(Vector3 moveTarget)
    {
        LevelObject obj = objectsLayer.GetObjectAt(moveTarget);
        if (obj)
        {
            var wall = obj.GetComponent<Wall>();
            if (wall)
            {
                wall.Break();
            }
        }
    }

    public bool IsTileSlippery(Vector3 moveTarget)
    {
        LevelObject obj = objectsLayer.GetObjectAt(moveTarget);
        if (!obj)
        {
            return false;
        }
        return obj.Slippery;
    }

    public void PlayerSteppedOn(Vector3 position)
    {
        // The previous object is told the player left before the new cell is checked, so each
        // object gets its step-off before any other object gets a step-on.
        if (prevSteppedObject)
        {
            prevSteppedObject.PlayerSteppedOff();
            prevSteppedObject = null;
        }

        LevelObject obj;

        bool isWalkable = IsTileWalkable(position, out obj);
        if (!isWalkable)
        {
            Lose();
        }
        else if (obj)
        {
            prevSteppedObject = obj;
            obj.PlayerSteppedOn();
        }
    }

    private bool IsTileWalkable(Vector3 position, out LevelObject levelObject)
    {
        levelObject = objectsLayer.GetObjectAt(position);
        // A cell counts as walkable if it has a floor tile or a walkable object, so objects can
        // stand in for missing floor.
        return GetTileAt(position) != null || (levelObject && levelObject.Walkable);
    }

    public bool IsTileWalkable(Vector3 position)
    {
        return IsTileWalkable(position, out _);
    }

    private TileBase GetTileAt(Vector3 position)
    {
        return tilemap.GetTile(tilemap.WorldToCell(position));
    }

    public void Lose()
    {
        if (IsInPresent1)
        {
            Analytics.InfiniteLevelFail(CustomLevelNameToPlay, DataManager.Instance.Present1Level, GameLight.Instance.lightLeft);
        }
        else if (IsInPresent2)
        {
            Analytics.InfiniteLevelFail(CustomLevelNameToPlay, DataManager.Instance.Present2Level, GameLight.Instance.lightLeft);
        }
        else
        {
            Analytics.LevelFail(LevelName, GameLight.Instance.lightLeft);
        }

        // Set after the analytics call; GameLight and this Update read it to block light toggling
        // and to wait for a restart press.
        Lost = true;
        player.Die();
        loseTxt.gameObject.SetActive(true);
        // Slides the lose text to local x 0 over two seconds with a bouncing finish.
        loseTxt.DOLocalMoveX(0, 2f).SetEase(Ease.OutBounce);
    }

    public void KillPlayerIfAt(Vector3 pos)
    {
        // Once lost, further kills are ignored, so Lose and its analytics event run only once from
        // this path.
        if (!Lost)
        {
            // Cells are compared rather than world positions, so any point inside the player's
            // cell kills.
            Vector3Int playerPos = tilemap.WorldToCell(player.transform.position);
            Vector3Int killPos = tilemap.WorldToCell(pos);
            if (playerPos == killPos)
            {
                Lose();
            }
        }
    }

    public void TeleportPlayerTo(Vector3 position)
    {
        player.transform.position = position;
    }

    public static bool IsInHub
    {
        get
        {
            // Static, so GameLight can read it in its Awake to decide whether the light stays on.
            return GameModeToPlay == GameMode.Custom && CustomLevelNameToPlay == "Hub";
        }
    }

    public static bool IsInPresent1
    {
        get
        {
            return GameModeToPlay == GameMode.Custom && CustomLevelNameToPlay == "Present1";
        }
    }

    public static bool IsInPresent2
    {
        get
        {
            return GameModeToPlay == GameMode.Custom && CustomLevelNameToPlay == "Present2";
        }
    }

    public bool IsNeedTutorial
    {
        get
        {
            // In Present1 the tutorial also needs Present1Level to be 2; in any other level, an
            // ExtendedLevel of 1 is enough.
            if (IsInPresent1 && DataManager.Instance.Present1Level == 2 && DataManager.Instance.ExtendedLevel == 1)
            {
                return true;
            }
            if (!IsInPresent1 && DataManager.Instance.ExtendedLevel == 1)
            {
                return true;
            }
            return false;
        }
    }
}
