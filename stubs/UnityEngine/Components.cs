// Stand-in for Unity's built-in components: renderers, textures, audio, camera, colliders and physics, animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    /// <summary>A placeholder image: only its name is kept.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and no pixels exist, whereas Unity allocates a texture of
        /// that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class GUISkin : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        /// <summary>
        /// Both setters ignore propertyName and always change the main texture's values; Unity
        /// applies them to the named texture property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override void CopyFrom(Component src)
        {
            Renderer r = (Renderer)src;
            enabled = r.enabled;
            material = new Material { name = r.material.name, mainTexture = r.material.mainTexture, mainTextureOffset = r.material.mainTextureOffset, mainTextureScale = r.material.mainTextureScale };
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class GUITexture : Behaviour { }
    public class ParticleEmitter : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause or Stop because no clip length is tracked; in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Host.Print("[sound] " + name); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A perspective camera looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// Returns the first enabled camera on a live object without checking any tag; Unity
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera mainCamera
        {
            get
            {
                foreach (GameObject go in World.objects_)
                {
                    Camera c = go.IsLive ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float HalfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Screen pixels (origin bottom-left) and z, the distance along the view, to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h * Aspect, (2 * p.y / Screen.height - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * Aspect) + 1) * Screen.width / 2, (local.y / h + 1) * Screen.height / 2, local.z);
        }

        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            fieldOfView = ((Camera)src).fieldOfView;
            farClipPlane = ((Camera)src).farClipPlane;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void CopyFrom(Component src)
        {
            BoxCollider b = (BoxCollider)src;
            enabled = b.enabled; isTrigger = b.isTrigger; center = b.center; size = b.size;
        }

        internal bool Live { get { return enabled && !destroyed_ && go_.IsLive; } }

        /// <summary>World-space bounds of the rotated box.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Quaternion r = transform.rotation;
            Vector3 c = transform.position + r * center, h = size / 2, e = Vector3.zero;
            foreach (Vector3 axis in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) })
            {
                Vector3 a = r * axis;
                e = e + new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            min = c - e; max = c + e;
        }

        /// <summary>Distance along the ray where it enters the box, in the box's own rotation, or -1.</summary>
        internal float Intersect(Vector3 origin, Vector3 dir)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.position) - center, d = inv * dir;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < -hh[i] || oo[i] > hh[i]) return -1;
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>Hits of the active box colliders on the layers of layerMask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in World.Colliders())
            {
                // Only box colliders are tested, and a box that contains the origin is hit at
                // distance 0; Unity tests every collider type and skips colliders the ray starts
                // inside.
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float t = box.Intersect(origin, dir);
                if (t >= 0 && t <= distance) hits.Add(new RaycastHit { point = origin + dir * t, distance = t, collider = box });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> events_ = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events_.Add(evt); events_.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    /// <summary>Plays one clip at a time; each event of the playing clip is sent once as a message when its time is passed.</summary>
    public class Animation : Behaviour
    {
        internal Dictionary<string, AnimationClip> clips_ = new Dictionary<string, AnimationClip>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        AnimationClip playing_;
        string playingName_;
        double time_;
        int fired_, serial_;

        public void AddClip(AnimationClip clip, string newName) { clips_[newName] = clip; }

        /// <summary>Plays that clip from its start; a clip the object lacks is ignored.</summary>
        public void CrossFade(string animation)
        {
            AnimationClip c;
            if (!clips_.TryGetValue(animation, out c)) return;
            // The switch is instant with no blending, whereas Unity fades from the current clip
            // over a fade time.
            playing_ = c; playingName_ = animation; time_ = 0; fired_ = 0; serial_++;
        }

        public void Stop() { playing_ = null; }
        public void Stop(string name) { if (playingName_ == name) playing_ = null; }

        internal void AutoPlay()
        {
            if (playAutomatically && clip != null)
            {
                if (!clips_.ContainsValue(clip)) clips_[clip.name] = clip;
                CrossFade(clip.name);
            }
        }

        internal void Advance(double dt)
        {
            if (playing_ == null || !enabled) return;
            AnimationClip c = playing_;
            int serial = serial_;
            time_ += dt;
            List<AnimationEvent> evs = c.events_;
            while (fired_ < evs.Count && evs[fired_].time <= time_ + 1e-6)
            {
                AnimationEvent e = evs[fired_++];
                World.Send(gameObject, e.functionName, null);
                if (serial != serial_ || playing_ == null || destroyed_) return;
            }
            // Playback always stops at the clip's end; wrap modes such as Loop are not applied as
            // they are in Unity.
            if (time_ >= c.length - 1e-6) playing_ = null;
        }

        internal override void CopyFrom(Component src)
        {
            Animation a = (Animation)src;
            base.CopyFrom(src);
            clips_ = new Dictionary<string, AnimationClip>(a.clips_);
            clip = a.clip; playAutomatically = a.playAutomatically;
        }
    }
}
