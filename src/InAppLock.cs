using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On first launch, marks the first run and sets the unlock counter to 1.
/// </summary>
public class InAppLock: MonoBehaviour {
	// Use this for initialization
	void Start () {
        if (PlayerPrefsBool.GetBool(AppConstants.IS_FIRST_TIME,false) == false)
        {//checks first time user initialization

            PlayerPrefsBool.SetBool(AppConstants.IS_FIRST_TIME, true);
            PlayerPrefs.SetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK,1);
        }
    }
}
