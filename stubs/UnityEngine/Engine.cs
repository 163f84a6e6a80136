// Stand-in for the Unity engine's frame loop, Time and Input. Engine.Step is not Unity's API: it is
// the host's part, one frame: keys down for that frame, time advanced, Update, then coroutines.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static KeyCode[] keysDown = new KeyCode[0];

        public static void Step(float deltaTime, params KeyCode[] keys)
        {
            keysDown = keys;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = GameObject.ActiveScene().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy) behaviour.Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.Resume()) coroutines.Remove(coroutine);
            keysDown = new KeyCode[0];
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        // Scaled time (time, deltaTime) stops at 0.
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public enum KeyCode
    {
        A,
        P,
        R
    }
}
