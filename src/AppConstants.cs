using UnityEngine;

/// <summary>
/// PlayerPrefs key names; changing one makes the values already saved under the old name
/// unreadable.
/// </summary>
public class AppConstants : MonoBehaviour {
    public const string IS_FIRST_TIME = "isfirsttime";
    public const string REMOVE_ADS_KEY = "removeads";//PlayerPrefsBool.GetBool(AppConstants.REMOVE_ADS_KEY) key to using in program
    public const string LEVEL_COUNTER_TO_UNLOCK = "levelcountertounlock";
    public const string STARS = "stars";


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
