/*
 * Places a collectible secret from its tile. If saved data already marks the secret as found, it
 * is removed at once; otherwise it shakes in place. When the player steps on it, the secret is
 * marked newly found, reported to analytics and, for a signed-in user, reported as a platform
 * achievement. Then a notification is shown and the object is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class Secret : LevelObject
{
    [SerializeField] SpriteRenderer spriteRenderer = default;
    [SerializeField] AudioClip secretAudio = default;

    string secretName;

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        TileData tileData = new TileData();
        tile.GetTileData(Vector3Int.zero, null, ref tileData);

        spriteRenderer.sprite = tileData.sprite;

        // Strips the six-character "Secret" prefix, so "SecretKey" yields "Key". That key indexes
        // both the saved Secrets state and SecretsGoogleIds.
        secretName = tile.name.Remove(0, "Secret".Length);
        if (DataManager.Instance.Secrets[secretName] != Secrets.SecretState.NOT_FOUND_YET)
        {
            Destroy(gameObject);
        }
        else
        {
            // Each shake lasts a random 1 to 1.5 seconds and loops forever, so separate secrets
            // move out of step.
            transform.DOShakePosition(Random.Range(1f, 1.5f), 1f, 10, 90).SetLoops(-1);
        }
    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();

        Singleton<SoundManager>.Instance.Play(secretAudio, 0.25f);

        Debug.Log("Secret found! " + secretName);

        // Only the NOT_FOUND_YET case updates state, analytics and the achievement. Any other
        // state only logs, and the notification and removal below still run.
        if (DataManager.Instance.Secrets[secretName] == Secrets.SecretState.NOT_FOUND_YET)
        {
            DataManager.Instance.Secrets[secretName] = Secrets.SecretState.NEW_FOUND;
            Analytics.SecretFound(secretName);

            if (Social.localUser.authenticated)
            {
                // A name missing from SecretsGoogleIds makes this dictionary lookup throw.
                // Progress 100 completes the achievement.
                Social.ReportProgress(SecretsGoogleIds[secretName], 100.0, success =>
                {
                    Debug.Log($"{secretName} google play achievement succuss: {success}");
                });
            }
        }
        else
        {
            Debug.LogError("This shouldn't happen with the [" + secretName + "] item! can't step on item that is already found. it should be destroyed!");
        }

        // The icon is loaded from Resources under the same name, so each secret needs a tile asset
        // at Secrets/Secret plus its name.
        var sprite = Resources.Load<Tile>("Secrets/Secret" + secretName).sprite;
        NotificationWindow.Instance.Show("Secret Found!", secretName, sprite);

        Destroy(gameObject);
    }

    /// <summary>
    /// Maps each secret name to the achievement ID reported when that secret is collected.
    /// </summary>
    public static Dictionary<string, string> SecretsGoogleIds = new Dictionary<string, string>()
    {
        { "Anchor", "ACHIEVEMENT_ID_ANCHOR" },
        { "Apple", "ACHIEVEMENT_ID_APPLE" },
        { "Ball of String", "ACHIEVEMENT_ID_BALL_OF_STRING" },
        { "Black King", "ACHIEVEMENT_ID_BLACK_KING" },
        { "Black Knight", "ACHIEVEMENT_ID_BLACK_KNIGHT" },
        { "Black Pawn", "ACHIEVEMENT_ID_BLACK_PAWN" },
        { "Black Rook", "ACHIEVEMENT_ID_BLACK_ROOK" },
        { "Book", "ACHIEVEMENT_ID_BOOK" },
        { "Candle", "ACHIEVEMENT_ID_CANDLE" },
        { "Coin", "ACHIEVEMENT_ID_COIN" },
        { "Dice", "ACHIEVEMENT_ID_DICE" },
        { "Feather", "ACHIEVEMENT_ID_FEATHER" },
        { "Glasses", "ACHIEVEMENT_ID_GLASSES" },
        { "Hammer", "ACHIEVEMENT_ID_HAMMER" },
        { "Heart", "ACHIEVEMENT_ID_HEART" },
        { "Ice Cream", "ACHIEVEMENT_ID_ICE_CREAM" },
        { "Key", "ACHIEVEMENT_ID_KEY" },
        { "Mirror", "ACHIEVEMENT_ID_MIRROR" },
        { "Paper", "ACHIEVEMENT_ID_PAPER" },
        { "Pearl", "ACHIEVEMENT_ID_PEARL" },
        { "Ring", "ACHIEVEMENT_ID_RING" },
        { "Rock", "ACHIEVEMENT_ID_ROCK" },
        { "Scissors", "ACHIEVEMENT_ID_SCISSORS" },
        { "Skull", "ACHIEVEMENT_ID_SKULL" },
        { "Vase", "ACHIEVEMENT_ID_VASE" },
        { "White King", "ACHIEVEMENT_ID_WHITE_KING" },
        { "White Knight", "ACHIEVEMENT_ID_WHITE_KNIGHT" },
        { "White Pawn", "ACHIEVEMENT_ID_WHITE_PAWN" },
        { "White Rook", "ACHIEVEMENT_ID_WHITE_ROOK" },
        { "Wine", "ACHIEVEMENT_ID_WINE" },
    };

}
