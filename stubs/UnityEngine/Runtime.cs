// Stand-in for the Unity engine's (4.x) application, saved settings, input, time and logging.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Only Save writes the file in this stub, and nothing writes it when the application quits;
    /// Unity also saves the preferences on quit.
    /// </summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum KeyCode
    {
        B = 98,
        UpArrow = 273
    }

    public enum TouchPhase
    {
        Moved = 1
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// The scene of that name replaces the current one at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The host may set it.
        /// </summary>
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing in this stub and returns nothing, unlike Unity, where it unloads assets
        /// that are no longer referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to the console rather than to Unity's log, so the tests can read what was
            // printed.
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory and written by Save to a small file in the working folder, from which they
    /// are read back.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int tab = line.IndexOf('\t');
                            values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FileName, lines.ToArray());
        }

        internal static void Unload()
        {
            values = null;
        }
    }

    /// <summary>
    /// The host sets its state; a key pressed counts for one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool mouseButton0;

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is reported here; Unity also reports buttons 1 and 2.
            return button == 0 && mouseButton0;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 in this stub, unlike Unity, which throws for an
            // axis that is not set up.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Reset()
        {
            keysDown.Clear();
            axes.Clear();
            touches.Clear();
            mouseButton0 = false;
        }
    }
}
