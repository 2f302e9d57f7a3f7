/*
 * Marks where the guiding spirit waits. Stepping here hands over the power only once the spirit is
 * waiting.
 */
using UnityEngine;

public class SpiritEnd : LevelObject
{
    Spirit spirit;

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();

        if (!spirit)
        {
            spirit = GameObject.FindGameObjectWithTag("Spirit").GetComponent<Spirit>();
        }

        if (spirit.IsWaitingForPlayer)
        {
            spirit.PlayerArrived();
        }
    }
}
