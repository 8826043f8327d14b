using UnityEngine;

/// <summary>
/// Reads and writes GameSaveData's unlocked level in PlayerPrefs.
/// </summary>
public class GameDataHelper
{
    public static void LoadProgress()
    {
        GameSaveData.Instance.unlockLevel = PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK);
    }

    public static void SaveProgress()
    {
        PlayerPrefs.SetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK, GameSaveData.Instance.unlockLevel);
        PlayerPrefs.Save();
    }
}
