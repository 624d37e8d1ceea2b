using UnityEngine;

/// <summary>
/// Values and progress records shared between the main menu and the match.
/// </summary>
public class GameConstants
{
    // Set when a match ends; the main menu shows the stats pop-up once and clears it.
    public static bool showLevelStatsPopup;

    public static void setDailyMission(string status)
    {
        PlayerPrefs.SetString("DailyMission", status);
    }

    /// <summary>
    /// Counts one more finished contract (a Support mission).
    /// </summary>
    public static void setGameContracts()
    {
        PlayerPrefs.SetInt("GameContracts", PlayerPrefs.GetInt("GameContracts") + 1);
    }
}
