// Stand-in for the Unity engine's (4.x) object model: Object, GameObject, Component, Behaviour and
// Transform, run headless by Host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives the bare name, where Unity adds the object's type in brackets after it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Removes the object (with its children) or the component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            // Only a GameObject can be copied here; a Component passed in fails the cast, where
            // Unity copies its object and returns the copied component.
            GameObject copy = CloneHierarchy((GameObject)original, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetInScene(true);
            copy.transform.WakeTree();
            return copy;
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // Every copy keeps its source's name, the root too, where Unity ends the root copy's
            // name with (Clone).
            var copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Copies a component's state; references into the copied hierarchy point into the copy.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every field is copied, private and non-serialized ones too, where Unity copies
                // only the fields it serializes.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            // Only a field that itself holds an object of the copied hierarchy is redirected;
            // references inside arrays or lists keep pointing at the original, unlike Unity.
            if (value != null && !(value is ValueType) && !(value is string) && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool inScene;
        private Transform ownTransform;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            activeSelf = true;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            if (register)
            {
                SetInScene(true);
            }
        }

        /// <summary>
        /// Host: a prefab lives outside the scene; its copies made by Instantiate are scene objects.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false);
        }

        // Under a prefab an object is out of the scene, as the prefab is.
        internal void SetInScene(bool value)
        {
            inScene = value;
            if (value)
            {
                Host.objects.Add(this);
            }
            else
            {
                Host.objects.Remove(this);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetInScene(value);
            }
        }

        public Transform transform { get { return ownTransform; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsLive
        {
            get { return inScene && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            if (value)
            {
                activeSelf = true;
                transform.WakeTree();
            }
            else
            {
                transform.WakeTree(false);
                activeSelf = false;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            var b = c as MonoBehaviour;
            if (b != null && IsLive)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            if (activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (c is T && !c.destroyed)
                    {
                        found.Add((T)c);
                    }
                }
                foreach (Transform child in transform.children)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first active scene object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
            {
                if (go.name == name && go.IsLive)
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Calls every method of that name, private ones included, on the object's scripts.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= ((MonoBehaviour)c).Call(methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        /// <summary>
        /// Setting a component's name stores it on the component, which this getter never reads, so
        /// the object is not renamed as it is in Unity.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public Animation animation { get { return gameObject.animation; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
    }

    public enum Space
    {
        World
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Keeps the world position and rotation, as the engine does.
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    if (!value.gameObject.inScene)
                    {
                        gameObject.SetInScene(false);
                    }
                }
                position = p;
                rotation = r;
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// Moves in world space, the only space asked for.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Awake then OnEnable for the scripts of an object that has become active, or OnDisable for
        // those of one about to go inactive or be destroyed, children too.
        internal void WakeTree(bool wake = true)
        {
            if (!gameObject.IsLive)
            {
                return;
            }
            foreach (Component c in gameObject.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b != null && wake)
                {
                    b.Wake();
                }
                else if (b != null)
                {
                    b.Sleep();
                }
            }
            foreach (Transform child in children.ToArray())
            {
                child.WakeTree(wake);
            }
        }
    }
}
