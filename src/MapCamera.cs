using UnityEngine;

/// <summary>
/// The main camera on the map, which the player scrolls while scrolling is enabled.
/// </summary>
public class MapCamera : MonoBehaviour
{
    public bool scrollingEnabled = true;

    public void EnableScrolling()
    {
        scrollingEnabled = true;
    }

    public void DisableScrolling()
    {
        scrollingEnabled = false;
    }
}
