/*
 * Stores booleans in PlayerPrefs as int 1 or 0; any value but 1 reads false, and the two-argument
 * GetBool returns its default when the key is missing.
 */
using UnityEngine;

public class PlayerPrefsBool {

    public static void SetBool(string name, bool booleanValue)
    {
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1 ? true : false;
    }

    public static bool GetBool(string name, bool defualtValue)
    {
        if (PlayerPrefs.HasKey(name))
            return GetBool(name);

        return defualtValue;
    }
}
