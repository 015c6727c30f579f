// Stand-in for the Unity player loop (UnityEngine): runs frames and sends Unity's messages to the scene's
// components, runs coroutines, Invoke timers, trigger contacts and end-of-frame destroys; fills placeholders.
// Not a Unity API: the runner that the start (play/) and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class StubPlayer
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> all = new List<Component>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<KeyValuePair<Object, float>> destroyTimers = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> invokes = new List<Timer>();
        static List<Action> posted = new List<Action>();
        static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();
        internal static int tick;
        static bool quitRequested, quitSent;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int tick;
        }

        public static bool QuitRequested { get { return quitRequested; } internal set { quitRequested = value; } }
        // Requests still under way in the background (HTTP), which a run may wait for.
        internal static int pendingIO;
        public static int PendingIO { get { return pendingIO; } }
        public static List<GameObject> Roots() { return new List<GameObject>(roots); }
        public static void Post(Action a) { posted.Add(a); }

        public static GameObject Placeholder(string name)
        {
            var g = new GameObject(name, true, null);
            g.isPlaceholder = true;
            roots.Add(g);
            return g;
        }

        public static void Frame()
        {
            Time.frames++;
            // Each frame advances exactly 0.02 s (50 frames a second), scaled by timeScale, rather
            // than the measured frame time Unity uses, so runs repeat exactly.
            Time.real += 0.02;
            Time.dt = 0.02 * Time.timeScale;
            Time.t += Time.dt;
            Action[] now = posted.ToArray();
            posted.Clear();
            foreach (Action a in now)
            {
                try { a(); } catch (Exception e) { Debug.LogError(e); }
            }
            RunStarts();
            // No cap limits the fixed steps per frame, unlike Unity's maximum allowed timestep.
            // With timeScale 10, for example, Time.dt is 0.2 and each frame runs about ten
            // FixedUpdate rounds.
            while (Time.fixedT + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                Time.fixedT += Time.fixedDeltaTime;
                Time.inFixed = true;
                tick++;
                SendAll("FixedUpdate");
                Triggers();
                Resume(0);
                Time.inFixed = false;
            }
            tick++;
            RunStarts();
            SendAll("Update");
            Resume(1);
            foreach (Timer t in invokes.ToArray())
            {
                if (!t.owner) { invokes.Remove(t); continue; }
                if (t.tick >= tick || Time.time < t.due || !invokes.Contains(t)) continue;
                invokes.Remove(t);
                MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Call(t.owner, m, null);
            }
            foreach (var d in destroyTimers.ToArray())
                if (Time.time >= d.Value) { destroyTimers.Remove(d); Object.Destroy(d.Key); }
            SendAll("LateUpdate");
            tick++;
            Resume(2);
            // Destroys happen here after the end-of-frame coroutines have resumed. Unity finishes
            // them before rendering, and so before WaitForEndOfFrame returns. An object destroyed
            // in LateUpdate therefore still tests true inside such a coroutine here.
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            if (quitRequested && !quitSent)
            {
                quitSent = true;
                SendAll("OnApplicationQuit");
            }
        }

        // Sends OnApplicationPause(paused) as the device does when the app goes to the background and back.
        public static void Pause(bool paused)
        {
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed || !b.awoken || !b.go.activeInHierarchy) continue;
                MethodInfo m = FindMethod(b.GetType(), "OnApplicationPause", 1);
                if (m != null) Call(b, m, new object[] { paused });
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            all.Clear();
            destroyQueue.Clear();
            destroyTimers.Clear();
            coroutines.Clear();
            invokes.Clear();
            posted.Clear();
            contacts.Clear();
            tick = 0;
            quitRequested = quitSent = false;
            Time.Clear();
            Resources.cache.Clear();
            PlayerPrefs.loaded = false;
        }

        internal static IEnumerable<GameObject> Everything()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        // ---- messages ----
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method by name as Unity finds it: public or private, declared on the type or a base; args -1 = any count.
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethod && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args)) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // Calls a game method; what it throws is logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (ArgumentException e) { Debug.LogError(e); }
            return null;
        }

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m == null) return;
            object r = Call(b, m, null);
            if (message == "Start" && r is IEnumerator) b.StartCoroutine((IEnumerator)r);
        }

        static void SendAll(string message)
        {
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.started && b.isOn && !b.destroyed) Send(b, message);
            }
        }

        static void RunStarts()
        {
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.started || !b.isOn || b.destroyed) continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        // Brings Awake/OnEnable/OnDisable in line with the object's active state, down the hierarchy.
        internal static void Sync(GameObject go)
        {
            SyncComponents(go);
            foreach (Transform t in go.transform.children.ToArray()) Sync(t.go);
        }

        internal static void SyncComponents(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken && go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
                bool on = b.enabledFlag && go.activeInHierarchy && !b.destroyed;
                if (on && !b.isOn) { b.isOn = true; Send(b, "OnEnable"); }
                else if (!on && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                if (!go.activeInHierarchy) b.StopAllCoroutines();
            }
        }

        // ---- coroutines ----
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.Stop(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.tick = tick;
                if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        // phase 0: after FixedUpdate, 1: after Update, 2: end of frame
        static void Resume(int phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.go.activeInHierarchy) { co.Stop(); continue; }
                if (co.tick >= tick) continue;
                object w = co.wait;
                bool ready;
                if (phase == 0) ready = w is WaitForFixedUpdate;
                else if (phase == 2) ready = w is WaitForEndOfFrame;
                else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.until;
                else if (w is CustomYieldInstruction) ready = !((CustomYieldInstruction)w).keepWaiting;
                else if (w is Coroutine) ready = ((Coroutine)w).done;
                else ready = true;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                var objs = new List<GameObject>();
                Collect(g, objs);
                foreach (GameObject x in objs)
                    foreach (Component k in x.components.ToArray())
                        if (k is MonoBehaviour && ((MonoBehaviour)k).isOn) { ((MonoBehaviour)k).isOn = false; Send((MonoBehaviour)k, "OnDisable"); }
                foreach (GameObject x in objs)
                    foreach (Component k in x.components.ToArray())
                        if (k is MonoBehaviour && ((MonoBehaviour)k).awoken) Send((MonoBehaviour)k, "OnDestroy");
                g.transform.Detach();
                foreach (GameObject x in objs)
                {
                    foreach (Component k in x.components) Kill(k);
                    x.destroyed = true;
                }
            }
            else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (c != null)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                if (b != null && b.awoken) Send(b, "OnDestroy");
                c.go.components.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform t in g.transform.children) Collect(t.go, into);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            all.Remove(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            b.StopAllCoroutines();
            invokes.RemoveAll(t => t.owner == b);
        }

        // ---- triggers ----
        static void Triggers()
        {
            var cols = new List<Collider>();
            foreach (Component c in all) if (c is Collider && ((Collider)c).enabled && c.go.activeInHierarchy) cols.Add((Collider)c);
            var boxes = new Vector3[cols.Count * 2];
            for (int i = 0; i < cols.Count; i++) cols[i].Box(out boxes[2 * i], out boxes[2 * i + 1]);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Unity sends trigger messages only when one collider of the pair also has a
                    // Rigidbody. Here any overlapping pair with at least one trigger gets them,
                    // with or without a body.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Vector3 amin = boxes[2 * i], amax = boxes[2 * i + 1], bmin = boxes[2 * j], bmax = boxes[2 * j + 1];
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    if (a.id > b.id) { Collider s = a; a = b; b = s; }
                    var key = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(key);
                    string msg = contacts.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
                    TriggerSend(a, b, msg);
                    TriggerSend(b, a, msg);
                }
            foreach (var key in contacts)
            {
                if (now.Contains(key) || !key.Key || !key.Value) continue;
                if (!cols.Contains(key.Key) || !cols.Contains(key.Value)) continue;
                TriggerSend(key.Key, key.Value, "OnTriggerExit");
                TriggerSend(key.Value, key.Key, "OnTriggerExit");
            }
            contacts = now;
        }

        // to the collider's object and its parents up to the first one carrying a Rigidbody, if any
        static void TriggerSend(Collider self, Collider other, string msg)
        {
            var targets = new List<GameObject>();
            bool body = false;
            for (Transform t = self.transform; t != null; t = t.parentT)
            {
                targets.Add(t.go);
                if (t.go.Lookup(typeof(Rigidbody)) != null) { body = true; break; }
            }
            if (!body) targets.RemoveRange(1, targets.Count - 1);
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    MethodInfo m = FindMethod(c.GetType(), msg, 1);
                    if (m != null) Call(c, m, new object[] { other });
                }
        }

        // ---- placeholders (no scene or prefab data exists) ----
        static List<Type> filling = new List<Type>();
        const int MaxFillDepth = 6;

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && UnitySerializable(f.FieldType);
        }
        static bool UnitySerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && UnitySerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
            // Any struct passes here, while Unity serializes only primitives, enums, its own
            // structs and [Serializable] structs. Nested collections such as List<List<T>> or
            // List<T[]> also pass here, though Unity skips them.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || UserSerializableClass(t);
        }
        internal static bool UserSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly;
        }

        // A game component added to a placeholder gets what scene data would have given it.
        internal static void Fill(Component c)
        {
            Type ct = c.GetType();
            if (ct.Assembly == typeof(Object).Assembly || filling.Count >= MaxFillDepth || filling.Contains(ct)) return;
            filling.Add(ct);
            try
            {
                for (Type t = ct; t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f)) continue;
                        Type ft = f.FieldType;
                        object v = f.GetValue(c);
                        if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                        else if (ft.IsArray)
                        {
                            Type et = ft.GetElementType();
                            if (v == null) f.SetValue(c, Array.CreateInstance(et, 0));
                            else if (typeof(Object).IsAssignableFrom(et))
                            {
                                Array a = (Array)v;
                                for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Blank(c, et, f.Name + i), i);
                            }
                        }
                        else if (ft.IsGenericType) { if (v == null) f.SetValue(c, Activator.CreateInstance(ft)); }
                        else if (typeof(Object).IsAssignableFrom(ft) && v == null) f.SetValue(c, Blank(c, ft, f.Name));
                    }
            }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        /// <summary>
        /// In Unity an unassigned reference field stays null. Here each null serialized Object
        /// field gets a fresh child placeholder or a blank asset. The field stays null only for
        /// abstract types, for a component type already being filled, or once six nested fills are
        /// under way.
        /// </summary>
        static Object Blank(Component owner, Type t, string name)
        {
            if (t.IsAbstract || t == typeof(Object)) return null;
            bool comp = typeof(Component).IsAssignableFrom(t);
            if (comp && t.Assembly != typeof(Object).Assembly && (filling.Contains(t) || filling.Count >= MaxFillDepth)) return null;
            if (t == typeof(GameObject) || comp)
            {
                GameObject g = Placeholder(name);
                g.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return g;
                return typeof(Transform).IsAssignableFrom(t) ? (Object)g.transform : g.AddComponent(t);
            }
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }
    }
}
