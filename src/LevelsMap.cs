using UnityEngine;

/// <summary>
/// The map of levels, on "Map/LevelsMap"; its "Levels" child holds them in order.
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public static LevelsMap _instance;

    void Awake()
    {
        _instance = this;
    }

    public GameObject GetLevelByIndex(int index)
    {
        return transform.Find("Levels").GetChild(index).gameObject;
    }
}
