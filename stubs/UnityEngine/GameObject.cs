// Stand-in for Unity's GameObject (UnityEngine): active flags, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPlaceholder;   // scene/prefab data stand-in: lookups of what is missing make it
        internal bool isAsset;         // a prefab root kept outside the scene
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, null) { StubPlayer.roots.Add(this); }
        internal GameObject(string name, bool rect, object unregistered)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            StubPlayer.all.Add(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } internal set { active = value; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform p = transform.parentT;
                return p == null ? !isAsset : p.go.activeInHierarchy;
            }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            StubPlayer.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            Component c;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                c = transform.ToRect();
                components[0] = c;
                return c;
            }
            c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            StubPlayer.all.Add(c);
            if (isPlaceholder) StubPlayer.Fill(c);
            StubPlayer.SyncComponents(this);
            return c;
        }

        internal Component Lookup(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        // On a placeholder a missing component is made (it would have come from scene data).
        internal Component LookupOrMake(Type type)
        {
            Component c = Lookup(type);
            if (c == null && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)LookupOrMake(typeof(T)); }
        public Component GetComponent(Type type) { return LookupOrMake(type); }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (Component c in components) if (c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        internal Component InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = Lookup(type);
            if (c != null) return c;
            foreach (Transform t in transform.children)
            {
                c = t.go.InChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = InChildren(typeof(T), includeInactive);
            // On a placeholder, a missing T is added to this object itself, where Unity returns
            // null.
            if (c == null && isPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) c = AddComponent(typeof(T));
            return (T)(object)c;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(r, includeInactive);
            return r.ToArray();
        }
        void Collect<T>(List<T> r, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T && !c.destroyed) r.Add((T)(object)c);
            foreach (Transform t in transform.children) t.go.Collect(r, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                Component c = t.go.Lookup(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // Active scene objects by name; "a/b" is a path. Nothing found: a blank root placeholder.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in StubPlayer.Everything())
            {
                if (g.name != parts[0] || !g.activeInHierarchy || name.StartsWith("/") && g.transform.parentT != null) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.FindStrict(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            // Unity's Find returns null when nothing matches; this stub never does.
            GameObject p = StubPlayer.Placeholder(parts[0]);
            return parts.Length == 1 ? p : p.transform.Find(parts[1]).gameObject;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = StubPlayer.FindMethod(c.GetType(), methodName, -1);
                if (m == null) continue;
                received = true;
                StubPlayer.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
