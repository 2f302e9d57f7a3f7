/*
 * Erupts on a cycle: it shows the idle frames for waitTime seconds, then the eruption frames with
 * sound for eruptionTime seconds, calling KillPlayerIfAt on all nine tiles centred on it every
 * frame of the eruption.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Geyser : LevelObject
{
    [SerializeField] private float waitTime;
    [SerializeField] private float eruptionTime;
    [SerializeField] private AffectedByLight affectedByLight = null;
    [SerializeField] private FramesAnimation framesAnimation = null;
    [SerializeField] private SpriteRenderer spriteRenderer = null;
    [SerializeField] private Sprite[] idleAnim = null;
    [SerializeField] private Sprite[] eruptionAnim = null;

    [SerializeField] private AudioSource _audioSource = null;

    bool skip;

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        // The name must contain '-' so strings[1] exists; a second part equal to On makes the
        // first cycle skip its wait and erupt at once.
        var strings = tile.name.Split('-');
        skip = strings[1] == "On";
    }

    void Start()
    {
        StartCoroutine(GoGeyser());
    }

    private System.Collections.IEnumerator GoGeyser()
    {
        while (true)
        {
            framesAnimation.SetFrames(idleAnim);
            var targetTime = Time.time + waitTime;
            while (Time.time < targetTime && !skip)
            {
                yield return null;
            }
            skip = false;

            framesAnimation.SetFrames(eruptionAnim);
            _audioSource.Play();
            targetTime = Time.time + eruptionTime;
            while (Time.time < targetTime)
            {
                // Offsets of -1, 0 and 1 tiles each way; at (0,0) this checks x in {-11, 0, 11}
                // and y in {-9, 0, 9}.
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        LevelManager.Instance.KillPlayerIfAt(
                            new Vector3(transform.position.x + Player.TileWidth * i,
                            transform.position.y + Player.TileHeight * j));
                    }
                }
                yield return null;
            }
        }
    }
}
