/*
 * Drives a glowing spirit with two variants. The guiding variant leads the player through lighting
 * a level's candles; the foreshadowing variant appears once, flies straight to the level's torch
 * and vanishes. Init picks the variant from the tile name and records foreshadowing in saved data.
 * Start gathers the candles. If the level's power is already earned, Start jumps to the solved
 * state; otherwise it starts the flight and sparkle coroutines. The candle flight ends at the
 * SpiritEnd marker and sets IsWaitingForPlayer, which SpiritEnd checks before calling
 * PlayerArrived. Colours and saved flags are chosen by level band: present levels first, then up
 * to 5, 10, 15 and 20.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Spirit : LevelObject
{
    [SerializeField] float movementSpeed = default;
    [SerializeField] float minWaitTime = default;
    [SerializeField] float maxWaitTime = default;
    [SerializeField] SpriteRenderer _spriteRenderer = default;
    [SerializeField] Sprite _wallBreakerIcon = default, _iceWalkerIcon = default, _fountainTeleporterIcon = default, _leapOfFateUserIcon = default, _powerOfLoveIcon = default, _firefliesPowerIcon = default;

    [SerializeField] AudioClip _powerAchievedSound = default, _allCandlesLittedSound = default;

    [Space, Header("Sparkles stuff...")]
    [SerializeField] GameObject _sparklePrefab = default;
    [SerializeField] float _sparkleRadius = 15;
    [SerializeField] float _sparkleLifeSpan = 1.5f;
    [SerializeField] float _sparkleEmissionInterval = 1;

    [Space]
    List<Candle> candles;

    Vector3 endPos;

    bool _isForshadowingSpirit;

    /// <summary>
    /// Becomes true only after every candle is lit and the spirit has reached its end position.
    /// </summary>
    public bool IsWaitingForPlayer { get; internal set; }

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        _isForshadowingSpirit = tile.name == "SpiritTileForshadowing";

        // A foreshadowing spirit appears once per level band. A repeat visit destroys it, and the
        // first visit marks the band as seen.
        if (_isForshadowingSpirit)
        {
            if (IsAlreadyForshadowed())
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                SetAlreadyForshadowed();
            }
        }
    }

    void Start()
    {
        IsWaitingForPlayer = false;

        _spriteRenderer.color = GetLevelColor();

        candles = new List<Candle>();
        var candleGameObjects = GameObject.FindGameObjectsWithTag("Candle");
        foreach (var item in candleGameObjects)
        {
            candles.Add(item.GetComponent<Candle>());
        }

        // Only the guiding spirit needs the end marker; the foreshadowing variant never flies to
        // it.
        if (!_isForshadowingSpirit)
        {
            endPos = GameObject.FindGameObjectWithTag("SpiritEnd").transform.position;
        }


        // When the power is already owned, the level is shown as solved: every candle is lit, and
        // the light is held on if any candles exist.
        if (IsAlreadyDestroyed())
        {
            foreach (var item in candles)
            {
                item.LightFlame();
            }

            if (candles.Count > 0)
            {
                GameLight.Instance.StayAlwaysOn();
            }

            Destroy(gameObject);
        }
        else
        {
            if (_isForshadowingSpirit)
            {
                Vector3 torchPosition = Vector3.zero;

                var endTorch = FindObjectOfType<EndTorch>();
                var levelTorch = FindObjectOfType<LevelTorch>();

                // If both torch types exist, the LevelTorch wins because it is checked last. If
                // neither exists, the spirit flies to the world origin.
                if (endTorch != null)
                {
                    torchPosition = endTorch.transform.position;
                }

                if (levelTorch != null)
                {
                    torchPosition = levelTorch.transform.position;
                }

                var distance = Vector3.Distance(transform.position, torchPosition);

                // Duration is distance over 16 units per second, so a torch 48 units away takes 3
                // seconds.
                float flySpeed = 16f; // p/s

                transform.DOMove(torchPosition, distance / flySpeed).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            }
            else
            {
                StartCoroutine(FlyAroundCandles());
            }

            StartCoroutine(EmitSparklesCoroutine());
        }
    }

    /// <summary>
    /// Spawns one sparkle per emission interval at a random point within the radius, tinted like
    /// the spirit. Each sparkle is destroyed after its life span, and the loop runs until this
    /// object is destroyed.
    /// </summary>
    IEnumerator EmitSparklesCoroutine()
    {
        while (true)
        {
            var randomPositionAroundCenter = (Vector3)(Random.insideUnitCircle * _sparkleRadius);

            var sparkle = Instantiate(_sparklePrefab, transform.position + randomPositionAroundCenter, Quaternion.identity);
            sparkle.GetComponent<SpriteRenderer>().color = GetLevelColor();

            Destroy(sparkle, _sparkleLifeSpan);

            yield return new WaitForSeconds(_sparkleEmissionInterval);
        }
    }

    IEnumerator FlyAroundCandles()
    {
        while (true)
        {
            // Lit candles are removed while walking backwards, so RemoveAt never shifts indices
            // that have not been visited yet.
            for (int i = candles.Count - 1; i >= 0; i--)
            {
                if (candles[i].IsLit)
                {
                    candles.RemoveAt(i);
                }
            }

            if (candles.Count > 0)
            {
                // Picks the nearest remaining candle by 2D distance. On a tie, Aggregate keeps the
                // later candle because the comparison is strict.
                var nextCandle = (from candle in candles
                                  select new
                                  {
                                      candle,
                                      distance = Vector2.Distance(candle.transform.position, transform.position)
                                  }).Aggregate((candle1, candle2) => candle1.distance < candle2.distance ? candle1 : candle2).candle;

                var nextCandlePos = nextCandle.transform.position;

                var tween = FlyTo(nextCandlePos);
                // If the target is lit mid-flight, the tween is killed so the next pass can choose
                // a new target instead of finishing the trip.
                while (!tween.IsComplete())
                {
                    if (nextCandle.IsLit)
                    {
                        tween.Kill();
                        break;
                    }
                    yield return null;
                }

                // Hovers for a random time between minWaitTime and maxWaitTime, ending early if
                // this candle becomes lit.
                var targetTime = Time.time + Random.Range(minWaitTime, maxWaitTime);

                while (Time.time < targetTime)
                {
                    if (nextCandle.IsLit)
                    {
                        break;
                    }
                    yield return null;
                }
            }
            else
            {
                // Reached when no unlit candle remains, including at once if the level had none.
                // The sound and the permanent light come before the flight to the end.
                break;
            }
        }

        Singleton<SoundManager>.Instance.Play(_allCandlesLittedSound);
        GameLight.Instance.StayAlwaysOn();

        yield return FlyTo(endPos).WaitForCompletion();

        IsWaitingForPlayer = true;
    }

    /// <summary>
    /// Duration is distance divided by movementSpeed, so the speed stays the same whatever the leg
    /// length. The tweener is returned so callers can poll, kill or await it.
    /// </summary>
    Tweener FlyTo(Vector3 nextCandlePos)
    {
        var distance = (nextCandlePos - transform.position).magnitude;
        return transform.DOMove(nextCandlePos, distance / movementSpeed);
    }



    /// <summary>
    /// Grants at most one power, taking the first branch that matches: the present levels first,
    /// then levels 5, 10, 15 and 20, each only if that power is not owned yet. Any other case just
    /// logs. The spirit is removed in every case.
    /// </summary>
    public void PlayerArrived()
    {
        bool powerAchieved = false;

        if (LevelManager.IsInPresent1 && !DataManager.Instance.IsHavePowerOfLove)
        {
            powerAchieved = true;

            DataManager.Instance.IsHavePowerOfLove = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Power of Love", _powerOfLoveIcon);
        }
        else if (LevelManager.IsInPresent2 && !DataManager.Instance.IsHaveFireFliesPower)
        {
            powerAchieved = true;

            DataManager.Instance.IsHaveFireFliesPower = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Fireflies Power", _firefliesPowerIcon);
        }
        else if (LevelManager.LevelToPlay == 5 && !DataManager.Instance.IsCanBreakWalls)
        {
            powerAchieved = true;

            DataManager.Instance.IsCanBreakWalls = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Wall Breaker", _wallBreakerIcon);
        }
        else if (LevelManager.LevelToPlay == 10 && !DataManager.Instance.IsCanWalkOnIce)
        {
            powerAchieved = true;

            DataManager.Instance.IsCanWalkOnIce = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Ice Walker", _iceWalkerIcon);
        }
        else if (LevelManager.LevelToPlay == 15 && !DataManager.Instance.IsCanTeleportBetweenFountains)
        {
            powerAchieved = true;

            DataManager.Instance.IsCanTeleportBetweenFountains = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Fountain Teleporter", _fountainTeleporterIcon);
        }
        else if (LevelManager.LevelToPlay == 20 && !DataManager.Instance.IsCanDoTheLeapOfFate)
        {
            powerAchieved = true;

            DataManager.Instance.IsCanDoTheLeapOfFate = true;

            NotificationWindow.Instance.Show("Power Achieved!", "Leap of Fate User", _leapOfFateUserIcon);
        }
        else
        {
            Debug.LogError("Wait a second... how the player step on a spirit to get power in level - " + (LevelManager.LevelToPlay + 1));
        }

        if (powerAchieved)
        {
            Singleton<SoundManager>.Instance.Play(_powerAchievedSound);
        }

        Destroy(gameObject);
    }



    /// <summary>
    /// The bands are cumulative. At LevelToPlay 8, owning Ice Walker returns true at the 10 check.
    /// Owning only Wall Breaker fails the 5 check and falls through to false. Present levels always
    /// return false.
    /// </summary>
    bool IsAlreadyDestroyed()
    {
        if (LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
        {
            return false;
        }

        if (LevelManager.LevelToPlay <= 5 && DataManager.Instance.IsCanBreakWalls)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 10 && DataManager.Instance.IsCanWalkOnIce)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 15 && DataManager.Instance.IsCanTeleportBetweenFountains)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 20 && DataManager.Instance.IsCanDoTheLeapOfFate)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same cumulative banding as IsAlreadyDestroyed, but checks the per-colour
    /// foreshadowing flags.
    /// </summary>
    bool IsAlreadyForshadowed()
    {
        if (LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
        {
            return false;
        }

        if (LevelManager.LevelToPlay <= 5 && DataManager.Instance.IsGreenSpiritForshadowed)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 10 && DataManager.Instance.IsBlueSpiritForshadowed)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 15 && DataManager.Instance.IsRedSpiritForshadowed)
        {
            return true;
        }

        if (LevelManager.LevelToPlay <= 20 && DataManager.Instance.IsYellowSpiritForshadowed)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks only the single band the level falls in. Present levels and levels above 20 set
    /// nothing.
    /// </summary>
    void SetAlreadyForshadowed()
    {
        if (LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
        {
            return;
        }

        if (LevelManager.LevelToPlay <= 5)
        {
            DataManager.Instance.IsGreenSpiritForshadowed = true;
        }
        else if (LevelManager.LevelToPlay <= 10)
        {
            DataManager.Instance.IsBlueSpiritForshadowed = true;
        }
        else if (LevelManager.LevelToPlay <= 15)
        {
            DataManager.Instance.IsRedSpiritForshadowed = true;
        }
        else if (LevelManager.LevelToPlay <= 20)
        {
            DataManager.Instance.IsYellowSpiritForshadowed = true;
        }
    }



    /// <summary>
    /// Alpha is fixed at 0.5, so the spirit and its sparkles are translucent. Any level above 15
    /// falls to yellow.
    /// </summary>
    Color GetLevelColor()
    {
        Color result;

        if (LevelManager.IsInPresent1)
        {
            result = Color.magenta;
        }
        else if (LevelManager.IsInPresent2)
        {
            result = new Color(1f, 0.5f, 0f);   // orange
        }
        else if (LevelManager.LevelToPlay <= 5)
        {
            result = Color.green;
        }
        else if (LevelManager.LevelToPlay <= 10)
        {
            result = Color.cyan;
        }
        else if (LevelManager.LevelToPlay <= 15)
        {
            result = Color.red;
        }
        else
        {
            result = Color.yellow;
        }

        result.a = 0.5f;

        return result;
    }
}
