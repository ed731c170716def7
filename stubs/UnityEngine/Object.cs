// Stand-in for the Unity engine (not Unity's code): objects, game objects and components, with only
// the members the game's scripts call. A destroyed object equals null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        /// <summary>Clones a GameObject with its children and components, then wakes the clone.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here. Unity also takes a component and returns the
            // clone's matching component.
            GameObject clone = ((GameObject)original).Clone(null, map);
            clone.name = original.name + "(Clone)";
            // References inside the copied hierarchy point at the copy, as Unity does.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                            f.SetValue(c, copy);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!Host.building && clone.activeSelf)
                clone.Activate(true);
            return clone;
        }

        /// <summary>Destroys at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static Object FindObjectOfType(Type type) { return Host.Active().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Host.Active().SelectMany(g => g.components).OfType<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here. Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!Host.assets)
                Host.scene.Add(this);
        }

        /// <summary>
        /// Matches the whole name only. Unity's Find also takes a path with '/' to reach a child.
        /// </summary>
        public static GameObject Find(string name) { return Host.Active().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.Active().FirstOrDefault(g => g.tag == tag); }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Host.building && Host.scene.Contains(this) && activeInHierarchy)
                mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return Tree(true).SelectMany(g => g.components).OfType<T>().ToArray(); }

        /// <summary>This object and its children, depth first; with activeOnly, inactive branches are left out.</summary>
        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(activeOnly))
                    yield return g;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Host.building && Host.scene.Contains(this) && was != activeInHierarchy)
                Activate(value);
        }

        /// <summary>Awake and OnEnable on turning active, OnDisable and the end of coroutines on turning off.</summary>
        internal void Activate(bool on)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (on && !mb.awoken)
                    mb.Wake();
                else if (on && mb.enabled)
                    mb.Call("OnEnable");
                else if (!on)
                {
                    if (mb.enabled)
                        mb.Call("OnDisable");
                    mb.routines.ForEach(r => r.stopped = true);
                }
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Activate(on);
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Skip(1))
            {
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb)
                    mb.Reset();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(go.transform, map);
            return go;
        }

        internal void DestroyNow()
        {
            foreach (GameObject g in Tree(false).ToArray())
            {
                g.destroyed = true;
                Host.scene.Remove(g);
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            transform.parent = null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method, private too, on every behaviour here; one that returns IEnumerator runs as a coroutine.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            int receivers = 0;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = MonoBehaviour.Method(mb.GetType(), methodName);
                if (m == null)
                    continue;
                receivers++;
                if (mb.Invoke(m, value) is System.Collections.IEnumerator routine)
                    mb.Run(methodName, routine);
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>Keeps the world position and rotation, as Unity's default does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, as Unity does.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }
}
