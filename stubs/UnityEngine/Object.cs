// Stand-in for Unity's UnityEngine.Object (UnityEngine): name, lifetime (==/bool false once destroyed),
// Destroy at the end of the frame, Instantiate copying a hierarchy with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
            set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) StubPlayer.destroyTimers.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!StubPlayer.destroyQueue.Contains(obj)) StubPlayer.destroyQueue.Add(obj);
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static GameObject Owner(Object o) { return o as GameObject ?? (o is Component ? ((Component)o).go : null); }

        static Object Clone(Object original, Transform parent, bool setWorld, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = Owner(original);
            if (src == null)
            {
                // An asset that is neither a GameObject nor a component is copied with
                // MemberwiseClone. Its arrays, lists and other reference fields therefore stay
                // shared with the original, whereas Unity copies an asset's serialized data into
                // new collections.
                Object asset = (Object)original.MemberwiseClone();
                asset.id = ++nextId;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(src, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            copy.name = src.name + "(Clone)";
            Transform ct = copy.transform, st = src.transform;
            if (parent != null)
            {
                ct.parentT = parent;
                parent.children.Add(ct);
            }
            else
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
                StubPlayer.roots.Add(copy);
            }
            if (setWorld) { ct.position = pos; ct.rotation = rot; }
            foreach (var p in pairs) if (!(p.Value is Transform)) StubPlayer.all.Add(p.Value);
            StubPlayer.Sync(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name, src.transform is RectTransform, null);
            g.activeSelf = src.activeSelf;
            g.isPlaceholder = src.isPlaceholder;
            map[src] = g;
            Transform gt = g.transform, st = src.transform;
            map[st] = gt;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(st, gt));
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.go, map, pairs);
                cg.transform.parentT = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        // Game scripts: what Unity serializes (public or [SerializeField], not readonly/[NonSerialized]);
        // engine stand-in types: all their held values, but not event/listener objects.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    bool plain = ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray
                        || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    if (engine ? !plain : !StubPlayer.Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object m;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out m) ? m : o;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(Remap(e, map));
                return l;
            }
            if (v != null && StubPlayer.UserSerializableClass(v.GetType()))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return v;
        }
    }
}
