// Host: the engine's part that the Unity engine itself does, for running the scripts headless.
// It builds scenes registered in code, steps frames at 60 a second with the physics steps that fall
// due, and quits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const int FramesPerSecond = 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static List<MonoBehaviour> building;
        internal static string pendingLevel;
        internal static long frame;
        internal static long fixedSteps;
        internal static double time;

        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action builder)
        {
            if (!sceneNames.Contains(name))
            {
                sceneNames.Add(name);
            }
            builders[name] = builder;
        }

        /// <summary>
        /// Loads the first scene.
        /// </summary>
        public static void Start(string sceneName)
        {
            LoadScene(sceneName, false);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame: a level asked for in the last one loads first, then the physics steps that
        /// fall due, Start, Update and the coroutines; destroyed objects go at its end.
        /// </summary>
        public static void Step()
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level, true);
            }
            frame++;
            time = (double)frame / FramesPerSecond;
            RunStarts();
            // Unlike Unity, which measures each frame, time here grows by exactly 1/60 s, so the
            // 0.02 s physics steps come 5 in every 6 frames: frame 1 (0.0167 s) runs none, frames
            // 2 to 6 one each; the 1e-9 lets frame 6's 0.1 s meet step 5 despite rounding.
            while ((fixedSteps + 1) * 0.02 <= time + 1e-9)
            {
                fixedSteps++;
                Time.deltaTime = 0.02f;
                Broadcast("FixedUpdate");
                Physics.Simulate(0.02f);
            }
            // Update always sees a fixed 1/60 s, where Unity gives the measured frame time.
            Time.deltaTime = 1f / FramesPerSecond;
            RunStarts();
            Broadcast("Update");
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                b.ResumeCoroutines();
            }
            Input.EndFrame();
            EndFrame();
        }

        /// <summary>
        /// Destroys everything and sets the engine back, ready for the next run.
        /// </summary>
        public static void Quit()
        {
            DestroyRoots(false);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            frame = 0;
            fixedSteps = 0;
            time = 0;
            Input.Reset();
            Physics.contacts.Clear();
            PlayerPrefs.Save();
            PlayerPrefs.Unload();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevelName = string.Empty;
            SystemInfo.operatingSystem = Environment.OSVersion.ToString();
            KTInApp.instance = null;
            KTGameCenter.instance = null;
            HeyzapAds.started = false;
            HZInterstitialAd.fetched = false;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.IsLive)
                {
                    b.started = true;
                    b.Call("Start", null);
                }
            }
        }

        static void Broadcast(string methodName)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.IsLive)
                {
                    b.Call(methodName, null);
                }
            }
        }

        static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // Destroys every root object with its children, but for those kept on load if asked.
        static void DestroyRoots(bool keepKept)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !(keepKept && go.keptOnLoad))
                {
                    DestroyNow(go);
                }
            }
        }

        static void LoadScene(string name, bool announce)
        {
            DestroyRoots(true);
            Application.loadedLevelName = name;
            building = new List<MonoBehaviour>();
            try
            {
                builders[name]();
            }
            finally
            {
                List<MonoBehaviour> built = building;
                building = null;
                foreach (MonoBehaviour b in built)
                {
                    if (b.gameObject.IsLive)
                    {
                        b.Wake();
                    }
                }
            }
            if (announce)
            {
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.destroyed && b.gameObject.IsLive)
                    {
                        // The index passed is the scene's place in registration order, where Unity
                        // passes its index in the build settings.
                        b.Call("OnLevelWasLoaded", sceneNames.IndexOf(name));
                    }
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            var go = o as GameObject;
            if (go != null)
            {
                go.transform.WakeTree(false);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
                return;
            }
            var mb = o as MonoBehaviour;
            if (mb != null && mb.gameObject.IsLive)
            {
                mb.Sleep();
            }
            o.destroyed = true;
            ((Component)o).gameObject.components.Remove((Component)o);
            behaviours.Remove(mb);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).coroutines.Clear();
                    behaviours.Remove((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
