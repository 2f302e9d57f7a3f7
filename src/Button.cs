/*
 * Stepping on the button plays its sound and toggles every object tagged Bridge whose color
 * matches this button's; each tagged object must carry a Bridge component, since the result is
 * used without a null check.
 */
using UnityEngine;

public class Button : LevelObject
{
    [SerializeField] private BridgeColor color;
    [SerializeField] private AudioClip buttonSound = null;

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();
        SoundManager.Instance.Play(buttonSound, 0.25f);

        GameObject[] bridges = GameObject.FindGameObjectsWithTag("Bridge");
        foreach (GameObject bridgeObject in bridges)
        {
            Bridge bridge = bridgeObject.GetComponent<Bridge>();
            bridge.ToggleIfColor(color);
        }
    }
}
