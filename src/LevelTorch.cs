/*
 * A torch that starts a level: Start decides from saved progress whether it is lit when in the
 * hub, labels and highlights it, and picks the lit or unlit flame frames; stepping on it charges
 * GoldCost if affordable and, if lit, wins the current level, records present progress and stores
 * the mode, level and name to play next.
 */
using UnityEngine;
using DG.Tweening;

public class LevelTorch : LevelObject
{
    [SerializeField] LevelManager.GameMode gameMode;
    [SerializeField] int levelToPlay;
    [SerializeField] string customLevelName = null;

    [SerializeField] private Sprite[] TurnedOffAnim = null;
    [SerializeField] private Sprite[] TurnedOnAnim = null;
    [SerializeField] FrameRandomizer frameRandomizer = null;
    [SerializeField] private GameObject _levelNumberTextObject = null;
    [SerializeField] private TextMesh _levelNumberText = null;
    [SerializeField] private GameObject _pointingArrow = null;
    [SerializeField] private GameObject _pinkPresen = null;
    [SerializeField] private GameObject _orangePresent = null;

    public int GoldCost = 0;

    /// <summary>
    /// Defaults to true, so outside the hub every torch is lit.
    /// </summary>
    private bool isLit;

    private void Start()
    {
        isLit = true;

        if (LevelManager.IsInHub)
        {
            bool isPresentOfLove = gameMode == LevelManager.GameMode.Custom && customLevelName == "Present1";
            bool isPresentOfFireflies = gameMode == LevelManager.GameMode.Custom && customLevelName == "Present2";

            // A torch beyond saved progress stays dark; e.g. with ClassicLevel 3, a Classic torch
            // for level 4 is unlit while the one for level 3 is lit.
            if (gameMode == LevelManager.GameMode.Classic && levelToPlay > DataManager.Instance.ClassicLevel)
            {
                isLit = false;
            }

            if (gameMode == LevelManager.GameMode.Extended && levelToPlay > DataManager.Instance.ExtendedLevel)
            {
                isLit = false;
            }

            if (gameMode == LevelManager.GameMode.Custom && customLevelName == "Present1" && DataManager.Instance.IsHavePowerOfLove)
            {
                isLit = false;
            }

            // Present2 is dark until wall breaking is unlocked and again once the firefly power is
            // owned, so it is lit only in between.
            if (gameMode == LevelManager.GameMode.Custom && customLevelName == "Present2")
            {
                if (!DataManager.Instance.IsCanBreakWalls)
                {
                    isLit = false;
                }
                else if (DataManager.Instance.IsHaveFireFliesPower)
                {
                    isLit = false;
                }
            }
            if (isLit)
            {
                if (isPresentOfLove || isPresentOfFireflies)
                {
                    _levelNumberText.text = "?";
                }
                else
                {
                    _levelNumberText.text = levelToPlay.ToString();
                }

                // This compares with ExtendedLevel whatever the torch's mode, and takes priority
                // over the present highlights below.
                if (levelToPlay == DataManager.Instance.ExtendedLevel)
                {
                    _levelNumberTextObject.transform.DOShakePosition(3.25f, 1f, 10, 90, false).SetLoops(-1);
                    _levelNumberText.color = Color.red;
                    _pointingArrow.SetActive(true);
                }
                else if (isPresentOfLove && !DataManager.Instance.IsHavePowerOfLove)
                {
                    _levelNumberTextObject.transform.DOShakePosition(3.25f, 1f, 10, 90, false).SetLoops(-1);
                    _levelNumberText.color = Color.red;
                    _pinkPresen.SetActive(true);
                }
                else if (isPresentOfFireflies && DataManager.Instance.IsCanBreakWalls && !DataManager.Instance.IsHaveFireFliesPower)
                {
                    _levelNumberTextObject.transform.DOShakePosition(3.25f, 1f, 10, 90, false).SetLoops(-1);
                    _levelNumberText.color = Color.red;
                    _orangePresent.SetActive(true);
                }
            }
        }
        // Runs both in and out of the hub, so every torch gets a flame animation.
        frameRandomizer.SetFrames(isLit ? TurnedOnAnim : TurnedOffAnim);
    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();

        // A torch costing more than the saved gold does nothing; the charge below is taken before
        // the lit check, so it applies to unlit torches as well.
        if (GoldCost > DataManager.Instance.GoldCoins)
        {
            return;
        }

        if (GoldCost > 0)
        {
            DataManager.Instance.GoldCoins -= GoldCost;
            GoldCoinsDisplayer.Instance.Punch();
            GoldCoinsDisplayer.Instance.UpdateAmount();
        }

        if (isLit)
        {
            LevelManager.Instance.Win();
            // Entering a level from the hub resets both present runs to their first level; inside
            // a present the torch's level becomes the current one and raises the best if higher.
            if (LevelManager.IsInHub)
            {
                DataManager.Instance.Present1Level = 1;
                DataManager.Instance.Present2Level = 1;
            }
            else if (LevelManager.IsInPresent1)
            {
                DataManager.Instance.Present1Level = levelToPlay;
                if (DataManager.Instance.Present1BestLevel < DataManager.Instance.Present1Level)
                {
                    DataManager.Instance.Present1BestLevel = DataManager.Instance.Present1Level;
                }
            }
            else if (LevelManager.IsInPresent2)
            {
                DataManager.Instance.Present2Level = levelToPlay;
                if (DataManager.Instance.Present2BestLevel < DataManager.Instance.Present2Level)
                {
                    DataManager.Instance.Present2BestLevel = DataManager.Instance.Present2Level;
                }
            }
            LevelManager.GameModeToPlay = gameMode;
            // Stored one lower than the torch's number, e.g. a torch for level 5 stores 4.
            LevelManager.LevelToPlay = levelToPlay - 1;
            LevelManager.CustomLevelNameToPlay = customLevelName;
        }
    }

    public void SetParams(LevelManager.GameMode mode, int level, string levelName)
    {
        gameMode = mode;
        levelToPlay = level;
        customLevelName = levelName;
    }
}
