using miretor;
using UnityEngine;

/// <summary>
/// The player's saved progress.
/// </summary>
public class Archive
{
    public static Archive Instance
    {
        get { return Singleton<Archive>.instance; }
    }

    /// <summary>
    /// The number of completed levels, kept in PlayerPrefs.
    /// </summary>
    public int completeLevel
    {
        get { return PlayerPrefs.GetInt("CompleteLevel"); }
        set { PlayerPrefs.SetInt("CompleteLevel", value); }
    }
}
