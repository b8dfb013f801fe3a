using UnityEngine;

public enum AchType
{
    BASKETX3,
    BASKETX50,
    BASKETX100
}

/// <summary>
/// Holds the level played, its baskets and saved record, and the player's progress level, which
/// every full _XPLevel of XP raises by one.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// The level played, set before its scene loads.
    /// </summary>
    public static int Level;
    public static LevelManager pInstance;

    public BasketConfiguration[] _BasketConfigs;
    public string[] _LeaderBoardIds;
    // Three per level, in AchType order.
    public string[] _AchievementIds;
    public int _XPLevel = 1000;
    public UnlockInfo _XPCard;

    public BasketConfiguration basketConfig;
    public LevelInfo pinfo;
    public bool isLevelLost;
    public int pCurrentLevel;
    private int currentXP;

    void Awake()
    {
        pInstance = this;
        basketConfig = _BasketConfigs[Level];
        pinfo = JsonUtility.FromJson<LevelInfo>(PlayerPrefs.GetString("LevelInfo" + Level, "{}"));
        pCurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        currentXP = PlayerPrefs.GetInt("CurrentXP");
    }

    public void SaveLevelInfo()
    {
        PlayerPrefs.SetString("LevelInfo" + Level, JsonUtility.ToJson(pinfo));
    }

    public void UpdateProgress(int xp)
    {
        currentXP += xp;
        pCurrentLevel += currentXP / _XPLevel;
        currentXP %= _XPLevel;
        PlayerPrefs.SetInt("CurrentLevel", pCurrentLevel);
        PlayerPrefs.SetInt("CurrentXP", currentXP);

        if (_XPCard != null)
            _XPCard.SetProgressXP(currentXP);
    }

    public string GetLeaderBoardId(int level)
    {
        return _LeaderBoardIds[level];
    }

    public string GetAchievementBoardId(int level, AchType type)
    {
        return _AchievementIds[level * 3 + (int)type];
    }
}
