// Stand-in for the Unity engine's (4.x) MonoBehaviour: messages by name, the lifecycle calls,
// coroutines and repeated invokes, driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator body;
        internal double wakeAt;
        internal long frame;
        internal bool stopped;
        internal string name;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, double[]>> invokes = new List<KeyValuePair<string, double[]>>();

        public static void print(object message)
        {
            // Writes to the console directly, where Unity's print goes through Debug.Log.
            Console.WriteLine(message);
        }

        static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        // Calls a method of this script by name, private ones included; false when it has none.
        internal bool Call(string methodName, object value)
        {
            MethodInfo m = Find(GetType(), methodName);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal void Wake()
        {
            if (Host.building != null)
            {
                if (!Host.building.Contains(this))
                {
                    Host.building.Add(this);
                }
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Host.behaviours.Add(this);
                Call("Awake", null);
            }
            if (enabled && !onEnableCalled && gameObject.IsLive)
            {
                onEnableCalled = true;
                Call("OnEnable", null);
            }
        }

        internal void Sleep()
        {
            coroutines.ForEach(c => c.stopped = true);
            coroutines.Clear();
            if (onEnableCalled)
            {
                onEnableCalled = false;
                Call("OnDisable", null);
            }
        }

        /// <summary>
        /// Runs the routine to its first yield; null waits a frame, WaitForSeconds game time.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine();
            c.body = routine;
            if (Advance(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        /// <summary>
        /// Starts this script's method of that name; StopCoroutine stops it by the same name.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Find(GetType(), methodName);
            // A name with no such method throws here, where Unity logs an error and starts
            // nothing.
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
            c.name = methodName;
            return c;
        }

        // Only coroutines started by name are stopped.
        public void StopCoroutine(string methodName)
        {
            coroutines.ForEach(c => c.stopped |= c.name == methodName);
        }

        internal bool Advance(Coroutine c)
        {
            if (!c.body.MoveNext())
            {
                return false;
            }
            // Only WaitForSeconds delays; any other yielded value, a Coroutine included, waits one
            // frame, whereas Unity waits for a yielded coroutine to finish.
            var wait = c.body.Current as WaitForSeconds;
            c.frame = Host.frame;
            c.wakeAt = Host.time + (wait != null ? wait.seconds : 0);
            return true;
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.stopped && Host.frame > c.frame && Host.time >= c.wakeAt - 1e-6 && gameObject.IsLive && !destroyed)
                {
                    if (!Advance(c))
                    {
                        c.stopped = true;
                    }
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (var invoke in invokes.ToArray())
            {
                if (Host.time >= invoke.Value[0] - 1e-6 && invokes.Contains(invoke) && !destroyed)
                {
                    invoke.Value[0] += invoke.Value[1];
                    Call(invoke.Key, null);
                }
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new KeyValuePair<string, double[]>(methodName, new double[] { Host.time + time, repeatRate }));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Key == methodName);
        }
    }
}
