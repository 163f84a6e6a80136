using UnityEngine;

/// <summary>
/// The game's start-up settings and the player's lives.
/// </summary>
public class InitScript : MonoBehaviour
{
    public static InitScript Instance;
    // True on the game's first launch only.
    public static bool firstLaunch;

    public bool IsDebug;
    public int CapOfLife = 5;
    public int lifes;

    void Awake()
    {
        Instance = this;
        firstLaunch = PlayerPrefs.GetInt("Launched") == 0;
        PlayerPrefs.SetInt("Launched", 1);
        lifes = PlayerPrefs.GetInt("Lifes", CapOfLife);
    }

    public void RestoreLifes()
    {
        lifes = CapOfLife;
        PlayerPrefs.SetInt("Lifes", lifes);
    }
}
