using UnityEngine;

public static class SaveGame
{
    /// <summary>
    /// The PlayerPrefs key that holds UserData as JSON; UserData.Init reads the same key.
    /// </summary>
    public const string KEY_USER_DATA = "UserData";

    public static void Save()
    {
        PlayerPrefs.SetString(KEY_USER_DATA, JsonUtility.ToJson(UserData.Instance));
        PlayerPrefs.Save();
    }
}
