// The stand-in's one static world: the loaded level's objects, the frame loop, messages, coroutines, invokes, triggers and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        /// <summary>
        /// Every frame advances game time by exactly this 1/30 s, so a WaitForSeconds of 1 ends
        /// after 30 frames; in Unity the step follows the real frame time.
        /// </summary>
        internal const float DeltaTime = 1f / 30f;
        internal static List<GameObject> objects_ = new List<GameObject>();
        internal static bool buildingPrefab_, buildingLevel_;
        internal static List<MonoBehaviour> pendingAwake_ = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue_ = new List<Object>();
        internal static List<Coroutine> coroutines_ = new List<Coroutine>();
        internal static List<Invoke> invokes_ = new List<Invoke>();
        internal static Dictionary<string, Object> resources_ = new Dictionary<string, Object>();
        internal static Dictionary<string, Action> levels_ = new Dictionary<string, Action>();
        internal static HashSet<long> overlaps_ = new HashSet<long>();
        internal static double time_;
        internal static int frame_;
        internal static string pendingLevel_;
        internal static bool quitRequested_;
        static readonly Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();

        internal sealed class Invoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static void Clear()
        {
            objects_.Clear(); pendingAwake_.Clear(); destroyQueue_.Clear(); coroutines_.Clear(); invokes_.Clear();
            resources_.Clear(); levels_.Clear(); overlaps_.Clear();
            time_ = 0; frame_ = 0; pendingLevel_ = null; quitRequested_ = false; buildingLevel_ = buildingPrefab_ = false;
        }

        #region messages
        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods_.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            }
            methods_[key] = m;
            return m;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name) != null; }

        /// <summary>Calls the method by name on one script; an exception is printed, as the engine logs it, and play goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Host.Error(e.InnerException);
            }
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components_.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed_) Send((MonoBehaviour)c, name, arg);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (buildingLevel_) pendingAwake_.Add(mb);
            else if (mb.go_.IsLive) Send(mb, "Awake", null);
        }

        static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in objects_)
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components_)
                {
                    if (c is T && !c.destroyed_) list.Add((T)c);
                }
            }
            return list;
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (!mb.destroyed_) Send(mb, name, arg);
        }
        #endregion

        #region objects
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original is Component ? ((Component)original).go_ : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component from = kv.Key as Component;
                if (from == null || from is Transform) continue;
                Component to = (Component)kv.Value;
                if (from is MonoBehaviour)
                {
                    CopyFields(from, to, map);
                    scripts.Add((MonoBehaviour)to);
                }
                else
                {
                    to.CopyFrom(from);
                }
            }
            if (!root.prefab_) foreach (MonoBehaviour mb in scripts) Awake(mb);
            return original is Component ? map[original] : root;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.active_ = src.active_;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) go.transform.Attach(parent.transform);
            foreach (Component c in src.components_)
            {
                if (c is Transform || c.destroyed_) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go_ = go;
                go.components_.Add(copy);
                map[c] = copy;
                if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
            }
            foreach (Transform child in src.transform.children_.ToArray()) CloneTree(child.go_, go, map);
            return go;
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array a = v as Array;
            if (a == null) return v;
            Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
            return copy;
        }

        /// <summary>Public fields of the script are copied; references into the copied hierarchy point at the copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only public fields of these kinds are carried over. In Unity,
                    // [SerializeField] private fields, List<T> fields and [Serializable] classes
                    // are cloned too; here they keep the values a new instance starts with.
                    if (Serialized(f.FieldType)) f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// No OnDestroy message is sent to the scripts removed here, unlike Unity, which sends
        /// OnDestroy to a destroyed script whose object had been active.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed_) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Transform) { DestroyNow(c.go_); return; }
                c.destroyed_ = true;
                c.go_.components_.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children_.ToArray()) DestroyNow(child.go_);
            go.destroyed_ = true;
            foreach (Component c in go.components_) c.destroyed_ = true;
            objects_.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children_.Remove(go.transform);
        }

        internal static IEnumerable<BoxCollider> Colliders() { return Live<BoxCollider>().Where(b => b.enabled); }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines_.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Host.Error(e);
                return;
            }
            object y = co.routine.Current;
            co.frame = frame_ + 1;
            co.until = y is WaitForSeconds ? time_ + ((WaitForSeconds)y).seconds_ : 0;
            co.waitFor = y as Coroutine;
        }
        #endregion

        #region frame
        static void StartPass()
        {
            while (true)
            {
                List<Component> toStart = Live<Component>().Where(c => !c.started_ && (c is MonoBehaviour ? ((MonoBehaviour)c).enabled : c is Animation)).ToList();
                if (toStart.Count == 0) return;
                foreach (Component c in toStart)
                {
                    if (c.started_ || c.destroyed_ || !c.go_.IsLive) continue;
                    c.started_ = true;
                    if (c is Animation) ((Animation)c).AutoPlay(); else Send((MonoBehaviour)c, "Start", null);
                }
            }
        }

        /// <summary>OnTriggerEnter to both sides when two boxes begin to overlap and one is a trigger.</summary>
        static void Triggers()
        {
            // Triggers here need no Rigidbody, are checked once per frame and send only
            // OnTriggerEnter. Unity needs a Rigidbody on one side, checks on physics steps and
            // also sends OnTriggerStay and OnTriggerExit.
            List<BoxCollider> cols = Colliders().ToList();
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<BoxCollider, BoxCollider>> enters = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            for (int i = 0; i < cols.Count; i++)
            {
                Vector3 amin, amax;
                cols[i].Bounds(out amin, out amax);
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || a.go_ == b.go_) continue;
                    Vector3 bmin, bmax;
                    b.Bounds(out bmin, out bmax);
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    long key = ((long)Math.Min(a.id_, b.id_) << 32) | (uint)Math.Max(a.id_, b.id_);
                    now.Add(key);
                    if (!overlaps_.Contains(key)) enters.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
                }
            }
            overlaps_ = now;
            foreach (KeyValuePair<BoxCollider, BoxCollider> p in enters)
            {
                if (p.Key.Live && p.Value.Live) Send(p.Key.go_, "OnTriggerEnter", p.Value);
                if (p.Key.Live && p.Value.Live) Send(p.Value.go_, "OnTriggerEnter", p.Key);
            }
        }

        internal static void Frame(Vector2? click)
        {
            frame_++;
            time_ += DeltaTime;
            StartPass();
            Triggers();
            // Only Update runs each frame here; FixedUpdate and LateUpdate are never sent, though
            // Unity sends both.
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.started_ && mb.enabled && !mb.destroyed_ && mb.go_.IsLive) Send(mb, "Update", null);
            }
            foreach (Invoke inv in invokes_.ToArray())
            {
                if (inv.owner.destroyed_ || !inv.owner.go_.IsLive) { invokes_.Remove(inv); continue; }
                if (time_ + 1e-6 < inv.due || !invokes_.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes_.Remove(inv);
                Send(inv.owner, inv.method, null);
            }
            foreach (Coroutine co in coroutines_.ToArray())
            {
                if (!co.done && (co.owner.destroyed_ || !co.owner.go_.IsLive)) co.done = true;
                if (!co.done && frame_ >= co.frame && time_ + 1e-6 >= co.until && (co.waitFor == null || co.waitFor.done)) Step(co);
            }
            coroutines_.RemoveAll(co => co.done);
            foreach (Animation a in Live<Animation>()) if (!a.destroyed_ && a.go_.IsLive) a.Advance(DeltaTime);
            Gui(click);
            foreach (Object o in destroyQueue_.ToArray()) DestroyNow(o);
            destroyQueue_.Clear();
            if (quitRequested_) Host.Quit();
            if (pendingLevel_ != null) LoadLevel(pendingLevel_);
        }

        static void Gui(Vector2? click)
        {
            // OnGUI is called once on a frame without a click and three times on a frame with one.
            // Unity calls it on every frame for a layout event and a repaint event, unless
            // useGUILayout is off.
            List<MonoBehaviour> guis = Live<MonoBehaviour>().Where(mb => mb.started_ && mb.enabled && Has(mb, "OnGUI")).ToList();
            int target = -1;
            if (click.HasValue)
            {
                GUI.BeginPass(true, -1);
                foreach (MonoBehaviour mb in guis) OnGui(mb);
                target = GUI.ButtonAt(click.Value);
            }
            GUI.BeginPass(false, target);
            foreach (MonoBehaviour mb in guis) OnGui(mb);
            if (!click.HasValue) return;
            // As the engine repaints after the click's event, what is drawn shows its effect.
            GUI.BeginPass(false, -1);
            foreach (MonoBehaviour mb in guis) OnGui(mb);
        }

        static void OnGui(MonoBehaviour mb)
        {
            if (mb.destroyed_ || !mb.go_.IsLive) return;
            GUI.color = Color.white;
            Send(mb, "OnGUI", null);
        }

        internal static void LoadLevel(string name)
        {
            pendingLevel_ = null;
            Action build;
            if (!levels_.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
                return;
            }
            // Every object of the old level is destroyed, with no way to keep one, unlike Unity,
            // where objects marked with DontDestroyOnLoad survive the load.
            foreach (GameObject go in objects_.ToArray()) DestroyNow(go);
            coroutines_.Clear(); invokes_.Clear(); overlaps_.Clear(); destroyQueue_.Clear();
            Application.loadedLevelName = name;
            Host.Print("[scene] " + name);
            buildingLevel_ = true;
            try { build(); }
            finally { buildingLevel_ = false; }
            List<MonoBehaviour> awake = new List<MonoBehaviour>(pendingAwake_);
            pendingAwake_.Clear();
            foreach (MonoBehaviour mb in awake) if (mb.go_.IsLive && !mb.destroyed_) Send(mb, "Awake", null);
        }
        #endregion
    }
}
