/*
 * Keeps the game's save data in PlayerPrefs behind properties of one persistent component, so
 * every read and write goes straight to PlayerPrefs and nothing is cached in fields. The secret
 * list is rebuilt on each access from the asset names under a Resources folder named Secrets, and
 * each secret's progress is stored under its trimmed name through the Secrets indexer. Other
 * components reach the data through the static Instance, which is null until the first DataManager
 * has run Awake. In the editor, Update adds debug keys for resetting progress and unlocking
 * abilities.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no fields: the indexer maps a secret name straight to a PlayerPrefs integer, so every copy
/// of this struct reads and writes the same stored values.
/// </summary>
public struct Secrets
{
    public enum SecretState
    {
        NOT_FOUND_YET,
        NEW_FOUND,
        FOUND_AND_EXAMINED
    }

    /// <summary>
    /// A name that was never written reads as 0, which is NOT_FOUND_YET. The key is the bare secret
    /// name, in the same PlayerPrefs key space as the other properties below.
    /// </summary>
    public SecretState this [string name]
    {
        get { return (SecretState) PlayerPrefs.GetInt(name); }
        set { PlayerPrefs.SetInt(name, (int) value); }
    }
};

public class DataManager : MonoBehaviour
{
    public static readonly int PRESENT_1_LEVELS_AMOUNT = 20;
    public static readonly int PRESENT_2_LEVELS_AMOUNT = 100;
    public static readonly int PRESENT_MAX_LEVEL_FACTOR = 15;

    /// <summary>
    /// Set by the first instance to wake; later instances destroy their own GameObject in Awake, so
    /// only one survives across scene loads.
    /// </summary>
    public static DataManager Instance;

    public Secrets Secrets;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Loads every asset under Resources/Secrets on each read and removes every occurrence of
    /// "Secret" from its name, so an asset named SecretCave yields Cave, the key used with the
    /// Secrets indexer.
    /// </summary>
    public List<string> SecretNames
    {
        get
        {
            var names = new List<string>();

            foreach (var secret in Resources.LoadAll("Secrets"))
            {
                names.Add(secret.name.Replace("Secret", string.Empty));
            }

            return names;
        }
    }

    /// <summary>
    /// Returns only secrets in the NEW_FOUND state; secrets that are FOUND_AND_EXAMINED or not
    /// found yet are left out.
    /// </summary>
    public List<string> FoundSecretNames
    {
        get
        {
            var names = new List<string>();

            foreach (var secret in Resources.LoadAll("Secrets"))
            {
                var name = secret.name.Replace("Secret", string.Empty);
                if (Secrets[name] == Secrets.SecretState.NEW_FOUND)
                {
                    names.Add(name);
                }
            }

            return names;
        }
    }

    /// <summary>
    /// Multiplying by 100f first makes the division floating point before rounding: with 3 of 7
    /// secrets found, 300 / 7 is about 42.86, which rounds to 43.
    /// </summary>
    public int SecretsPercent => Mathf.RoundToInt(100f * NewFoundSecretsNumber / SecretNames.Count);

    public bool IsNewSecretExist
    {
        get
        {
            foreach (var secretName in SecretNames)
            {
                if (Secrets[secretName] == Secrets.SecretState.NEW_FOUND)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// True once any secret has left NOT_FOUND_YET, whether it is newly found or already examined.
    /// </summary>
    public bool IsAtLeastOneSecretExist
    {
        get
        {
            foreach (var secretName in SecretNames)
            {
                if (Secrets[secretName] != Secrets.SecretState.NOT_FOUND_YET)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Counts secrets in either found state, not only NEW_FOUND; this count is the numerator of
    /// SecretsPercent.
    /// </summary>
    private int NewFoundSecretsNumber
    {
        get
        {
            var counter = 0;
            foreach (var secretName in SecretNames)
            {
                if (Secrets[secretName] != Secrets.SecretState.NOT_FOUND_YET)
                {
                    counter++;
                }
            }

            return counter;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// The debug keys only work when running in the editor: R wipes all saved progress through
    /// Reset, and U unlocks the four movement abilities but not the spirit powers or IsNoAds.
    /// </summary>
    private void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                Reset();
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                IsCanBreakWalls = true;
                IsCanDoTheLeapOfFate = true;
                IsCanTeleportBetweenFountains = true;
                IsCanWalkOnIce = true;
            }
        }
    }

    #region Campaign Levels From Presents

    /// <summary>
    /// Level counters default to 1 when no value has been saved, while the best-level values below
    /// default to 0.
    /// </summary>
    public int ClassicLevel
    {
        get { return PlayerPrefs.GetInt("ClassicLevel", 1); }
        set { PlayerPrefs.SetInt("ClassicLevel", value); }
    }

    public int ExtendedLevel
    {
        get { return PlayerPrefs.GetInt("ExtendedLevel", 1); }
        set { PlayerPrefs.SetInt("ExtendedLevel", value); }
    }

    public int Present1Level
    {
        get { return PlayerPrefs.GetInt("Present1Level", 1); }
        set { PlayerPrefs.SetInt("Present1Level", value); }
    }

    public int Present2Level
    {
        get { return PlayerPrefs.GetInt("Present2Level", 1); }
        set { PlayerPrefs.SetInt("Present2Level", value); }
    }

    #endregion

    #region Present Levels

    public int Present1BestLevel
    {
        get { return PlayerPrefs.GetInt("Present1BestLevel"); }
        set { PlayerPrefs.SetInt("Present1BestLevel", value); }
    }

    public int Present2BestLevel
    {
        get { return PlayerPrefs.GetInt("Present2BestLevel"); }
        set { PlayerPrefs.SetInt("Present2BestLevel", value); }
    }

    #endregion

    public int Deaths
    {
        get { return PlayerPrefs.GetInt("Deaths"); }
        set { PlayerPrefs.SetInt("Deaths", value); }
    }

    public int GoldCoins
    {
        get { return PlayerPrefs.GetInt("GoldCoins"); }
        set { PlayerPrefs.SetInt("GoldCoins", value); }
    }

    /// <summary>
    /// Booleans are stored as 1 or 0; any stored value other than 1 reads as false.
    /// </summary>
    public bool IsNoAds
    {
        get { return PlayerPrefs.GetInt("IsNoAds") == 1; }
        set { PlayerPrefs.SetInt("IsNoAds", value ? 1 : 0); }
    }

    public bool IsRateUs
    {
        get { return PlayerPrefs.GetInt("IsRateUs") == 1; }
        set { PlayerPrefs.SetInt("IsRateUs", value ? 1 : 0); }
    }

    /// <summary>
    /// Unlike the other flags, this one reads as true until something stores false.
    /// </summary>
    public bool FirstTimeGooglePlay
    {
        get { return PlayerPrefs.GetInt("FirstTimeGooglePlay", 1) == 1; }
        set { PlayerPrefs.SetInt("FirstTimeGooglePlay", value ? 1 : 0); }
    }

    public bool ShouldAutoConnectToGooglePlay
    {
        get { return PlayerPrefs.GetInt("ShouldAutoConnectToGooglePlay") == 1; }
        set { PlayerPrefs.SetInt("ShouldAutoConnectToGooglePlay", value ? 1 : 0); }
    }

    #region Improvement Of The Gifted

    public bool IsCanBreakWalls
    {
        get { return PlayerPrefs.GetInt("IsCanBreakWalls") == 1; }
        set { PlayerPrefs.SetInt("IsCanBreakWalls", value ? 1 : 0); }
    }

    public bool IsCanTeleportBetweenFountains
    {
        get { return PlayerPrefs.GetInt("IsCanTeleportBetweenFountains") == 1; }
        set { PlayerPrefs.SetInt("IsCanTeleportBetweenFountains", value ? 1 : 0); }
    }

    public bool IsCanWalkOnIce
    {
        get { return PlayerPrefs.GetInt("IsCanWalkOnIce") == 1; }
        set { PlayerPrefs.SetInt("IsCanWalkOnIce", value ? 1 : 0); }
    }

    public bool IsCanDoTheLeapOfFate
    {
        get { return PlayerPrefs.GetInt("IsCanDoTheLeapOfFate") == 1; }
        set { PlayerPrefs.SetInt("IsCanDoTheLeapOfFate", value ? 1 : 0); }
    }

    #endregion

    #region Spirits

    public bool IsHavePowerOfLove
    {
        get { return PlayerPrefs.GetInt("IsHavePowerOfLove") == 1; }
        set { PlayerPrefs.SetInt("IsHavePowerOfLove", value ? 1 : 0); }
    }

    public bool IsHaveFireFliesPower
    {
        get { return PlayerPrefs.GetInt("IsHaveFireFliesPower") == 1; }
        set { PlayerPrefs.SetInt("IsHaveFireFliesPower", value ? 1 : 0); }
    }

    public bool IsGreenSpiritForshadowed
    {
        get { return PlayerPrefs.GetInt("IsGreenSpiritForshadowed") == 1; }
        set { PlayerPrefs.SetInt("IsGreenSpiritForshadowed", value ? 1 : 0); }
    }

    public bool IsBlueSpiritForshadowed
    {
        get { return PlayerPrefs.GetInt("IsBlueSpiritForshadowed") == 1; }
        set { PlayerPrefs.SetInt("IsBlueSpiritForshadowed", value ? 1 : 0); }
    }

    public bool IsRedSpiritForshadowed
    {
        get { return PlayerPrefs.GetInt("IsRedSpiritForshadowed") == 1; }
        set { PlayerPrefs.SetInt("IsRedSpiritForshadowed", value ? 1 : 0); }
    }

    public bool IsYellowSpiritForshadowed
    {
        get { return PlayerPrefs.GetInt("IsYellowSpiritForshadowed") == 1; }
        set { PlayerPrefs.SetInt("IsYellowSpiritForshadowed", value ? 1 : 0); }
    }

    #endregion

    /// <summary>
    /// DeleteAll removes every key, including IsNoAds, the abilities and the level counters, before
    /// each secret is written back explicitly as NOT_FOUND_YET.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        foreach (var secretsKey in SecretNames)
        {
            Secrets[secretsKey] = Secrets.SecretState.NOT_FOUND_YET;
        }
    }

    /// <summary>
    /// Grants the four abilities, both spirit powers and IsNoAds, but leaves the foreshadowed flags
    /// and level values unchanged.
    /// </summary>
    public void GetAllUpgrades()
    {
        IsCanBreakWalls = true;
        IsCanTeleportBetweenFountains = true;
        IsCanWalkOnIce = true;
        IsCanDoTheLeapOfFate = true;
        IsHavePowerOfLove = true;
        IsHaveFireFliesPower = true;
        IsNoAds = true;
    }
}
