// Stand-in for the Unity engine's Debug, PlayerPrefs, Application, LayerMask and HideInInspector:
// the log goes to the console, PlayerPrefs are kept in memory, the paths lie under the working folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds ints only, in memory, and they are lost with the process, unlike Unity, which also
        /// keeps floats and strings and writes them to disk.
        /// </summary>
        private static readonly Dictionary<string, int> ints_ = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints_.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints_[key] = value;
        }

        public static void DeleteAll()
        {
            ints_.Clear();
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string productName { get { return "Match Three"; } }
        public static string dataPath { get { return Path.Combine(Environment.CurrentDirectory, "Data"); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return Path.Combine(Environment.CurrentDirectory, "Persistent"); } }
    }

    // Unity's built-in layers.
    public struct LayerMask
    {
        private static readonly string[] names_ = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names_, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names_.Length ? names_[layer] : "";
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }
}
