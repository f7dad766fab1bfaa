// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId_;
        internal readonly int id_ = ++nextId_;
        internal bool destroyed_;
        string name_ = string.Empty;

        public virtual string name { get { return name_; } set { name_ = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed_; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name; }

        /// <summary>Copies the whole hierarchy of a GameObject (or a component's GameObject) into the loaded level.</summary>
        public static Object Instantiate(Object original) { return World.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Instantiate(original, position, rotation); }
        /// <summary>Takes effect at the end of the frame; children go too.</summary>
        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) World.destroyQueue_.Add(obj); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components_ = new List<Component>();
        internal bool active_ = true;
        internal bool prefab_;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            prefab_ = World.buildingPrefab_;
            AddComponent(typeof(Transform));
            if (!prefab_) World.objects_.Add(this);
        }

        public Transform transform { get { return (Transform)components_[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        internal bool IsLive { get { return !destroyed_ && active_ && !prefab_; } }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components_)
            {
                if (c is T && !c.destroyed_) return (T)c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go_ = this;
            components_.Add(c);
            // Awake is sent only here, if the object is live, or when a level finishes building.
            // So a script on an inactive object never gets Awake later in this stub, unlike Unity,
            // which calls it when the object is first activated. No OnEnable follows either,
            // whereas Unity sends OnEnable to an enabled script right after Awake.
            if (!prefab_ && c is MonoBehaviour) World.Awake((MonoBehaviour)c);
            return c;
        }

        public void SetActiveRecursively(bool state)
        {
            active_ = state;
            foreach (Transform t in transform.children_) t.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.objects_)
            {
                if (go.IsLive && go.name == name) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go_;
        internal bool started_;
        public GameObject gameObject { get { return go_; } }
        public Transform transform { get { return go_.transform; } }
        public Renderer renderer { get { return go_.renderer; } }
        public Animation animation { get { return go_.animation; } }
        public override string name { get { return go_.name; } set { go_.name = value; } }
        public T GetComponent<T>() where T : Component { return go_.GetComponent<T>(); }

        /// <summary>Instantiate's copy of the engine's own state; scripts are copied by their public fields.</summary>
        internal virtual void CopyFrom(Component src) { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it sends no OnEnable or OnDisable, unlike Unity's
        /// property, which does.
        /// </summary>
        public bool enabled = true;
        internal override void CopyFrom(Component src) { enabled = ((Behaviour)src).enabled; }
    }

    public class MonoBehaviour : Behaviour
    {

        /// <summary>Runs at once to the first yield; null or a number waits a frame, WaitForSeconds waits game time.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            World.invokes_.Add(new World.Invoke { owner = this, method = methodName, due = World.time_ + time, rate = repeatRate });
        }
        public void CancelInvoke() { World.invokes_.RemoveAll(i => ReferenceEquals(i.owner, this)); }
        public void CancelInvoke(string methodName) { World.invokes_.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double until;
        internal Coroutine waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 localPosition_;
        Quaternion localRotation_ = Quaternion.identity;
        Transform parent_;
        internal List<Transform> children_ = new List<Transform>();

        public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }

        public Vector3 position
        {
            // Transforms here hold no scale, so a world position is the parent's position plus the
            // parent's rotation applied to the local position; in Unity the parent's scale applies
            // as well. For example, a parent at (1,0,0) turned 90 degrees about y, with local
            // (0,0,2), gives (3,0,0).
            get { return parent_ == null ? localPosition_ : parent_.position + parent_.rotation * localPosition_; }
            set { localPosition_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
            set { localRotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parent_; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parent_ != null) parent_.children_.Remove(this);
                parent_ = value;
                if (value != null) value.children_.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount { get { return children_.Count; } }
        public Transform GetChild(int index) { return children_[index]; }

        /// <summary>Finds a descendant by a path of names such as "BornEffect/fire".</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children_.Find(c => c.name == part && !c.destroyed_);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulerAngles) { localRotation_ = localRotation_ * Quaternion.Euler(eulerAngles); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }

        internal override void CopyFrom(Component src)
        {
            Transform t = (Transform)src;
            localPosition_ = t.localPosition_;
            localRotation_ = t.localRotation_;
        }

        internal void Attach(Transform newParent)
        {
            parent_ = newParent;
            newParent.children_.Add(this);
        }
    }
}
