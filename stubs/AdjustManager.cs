// Stand-in for the Adjust analytics SDK's manager: logs each event name instead of sending it.
using UnityEngine;

public class AdjustManager
{
    public static readonly AdjustManager Instance = new AdjustManager();

    public void LogEvent(string eventName)
    {
        Debug.Log("[Adjust] event " + eventName);
    }
}
