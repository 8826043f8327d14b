using UnityEngine;

/// <summary>
/// Saved progress. unlockLevel starts from the counter in PlayerPrefs and is written back by
/// GameDataHelper; Stars reads and writes its own key at once.
/// </summary>
public class GameSaveData
{
    public int unlockLevel = PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK);

    public static GameSaveData Instance
    {
        get { return Singleton<GameSaveData>.Instance; }
    }

    public int Stars
    {
        get { return PlayerPrefs.GetInt(AppConstants.STARS); }
        set { PlayerPrefs.SetInt(AppConstants.STARS, value); }
    }
}
