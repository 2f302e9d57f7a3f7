/*
 * Stepping on it wins the level, first flagging the endgame window for display when the game mode
 * is Extended.
 */
using UnityEngine;

public class EndTorch : LevelObject
{
    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();

        if (LevelManager.GameModeToPlay == LevelManager.GameMode.Extended)
        {
            EndgameWindow.Instance.IsNeedToBeShow = true;
        }

        LevelManager.Instance.Win();
    }
}
