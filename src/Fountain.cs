/*
 * Teleporter tile: at Start each fountain pairs with the first other Fountain-tagged object of the
 * same color, and stepping on it plays a sound and moves the player to that partner.
 */
using UnityEngine;

public class Fountain : LevelObject
{
    enum FountainColor { Red, Green, Blue }

    [SerializeField] private FountainColor color;
    [SerializeField] private AudioClip teleportSound = null;

    [SerializeField] private GameObject _pointingArrow = null;

    private Fountain pairedFountain;

    private Player player;

    private void Start()
    {
        GameObject[] fountains = GameObject.FindGameObjectsWithTag("Fountain");
        foreach (GameObject fountain in fountains)
        {
            Fountain fountainController = fountain.GetComponent<Fountain>();
            if (fountainController.color == color && fountainController != this)
            {
                pairedFountain = fountainController;
                break;
            }
        }

        // The hint arrow appears only in the hub while ExtendedLevel is 16 through 20, and only on
        // fountains whose local y is above -60.
        if (LevelManager.IsInHub && DataManager.Instance.ExtendedLevel >= 16 && DataManager.Instance.ExtendedLevel <= 20)
        {
            if (this.transform.localPosition.y > -60)
            {
                _pointingArrow.SetActive(true);
            }
        }
    }

    void Update()
    {
        // Re-read each frame, so unlocking teleporting takes effect without reloading.
        Blocking = !DataManager.Instance.IsCanTeleportBetweenFountains;
    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();
        SoundManager.Instance.Play(teleportSound, 0.25f);

        LevelManager.Instance.TeleportPlayerTo(pairedFountain.transform.position);
    }
}
