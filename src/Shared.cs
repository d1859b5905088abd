using UnityEngine;

/// <summary>
/// What the scenes share: the race mode and environment that the menu sets, the Facebook login,
/// the currency, the seven cars' stats and the purchases.
/// </summary>
public class Shared : BP_Singleton<Shared>
{
    /// <summary>
    /// 1 one-way traffic, 2 two-way traffic, 3 time limit.
    /// </summary>
    public int mode = 1;
    /// <summary>
    /// The building set: "01", "02" or "03".
    /// </summary>
    public string env = "01";
    public bool isFBLogIn;
    public float currency;

    /// <summary>
    /// The stats of the cars "01" to "07" at index 0 to 6, as InGameNotifier.Begin parses them.
    /// MaxSpeed is a distance per physics step, shown as velo * 209.
    /// </summary>
    public string[] carVelocity;
    public string[] carHandling;
    public string[] carBraking;

    new void Awake()
    {
        base.Awake();
        currency = PlayerPrefs.GetFloat("Currency", 0);
    }

    public void LoadCarVelocity()
    {
        carVelocity = PlayerPrefs.GetString("CarVelocity", "0.6,0.65,0.7,0.75,0.8,0.85,0.9").Split(',');
    }

    public void LoadCarHandling()
    {
        carHandling = PlayerPrefs.GetString("CarHandling", "40,45,50,55,60,65,70").Split(',');
    }

    public void LoadCarBraking()
    {
        carBraking = PlayerPrefs.GetString("CarBraking", "0.01,0.012,0.013,0.015,0.017,0.018,0.02").Split(',');
    }

    public void SaveScore()
    {
        PlayerPrefs.SetFloat("Currency", currency);
    }

    /// <summary>
    /// 1 once the remove-ads purchase is recorded, else 0.
    /// </summary>
    public int isRemoveAdsDone()
    {
        return PlayerPrefs.GetInt("RemoveAds", 0) == 1 ? 1 : 0;
    }

    /// <summary>
    /// True once the coin-doubler purchase is recorded.
    /// </summary>
    public bool isMultiplier()
    {
        return PlayerPrefs.GetInt("Multiplier", 0) == 1;
    }
}
