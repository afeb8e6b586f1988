// Stand-in for the game engine (not the engine itself): sprites, sound sources that only record
// what they play, an animator that sends the clip events the host names, the camera, the mouse
// and 2D box colliders with raycasts and circle overlaps. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public string sortingLayerName = "Default";
    }

    /// <summary>Keeps what it played and whether it is playing, for a reader.</summary>
    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        internal override void ResetState() { base.ResetState(); played = new List<AudioClip>(); }
    }

    /// <summary>
    /// Setting a trigger, or a bool to true, plays that parameter's clip: the events the host named
    /// for it are sent after their time, and a bool's clip repeats while the bool stays true. Events
    /// named for "" are the entry clip, played each time the animator is enabled.
    /// </summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        private Dictionary<string, List<ClipEvent>> clips = new Dictionary<string, List<ClipEvent>>();
        private Dictionary<string, int> integers = new Dictionary<string, int>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string current;
        private double clipStart;
        private int nextEvent;
        private int version;

        private struct ClipEvent { public float time; public string method; public object argument; }

        /// <summary>The host's call: the clip of this parameter calls method at time.</summary>
        public void AddEvent(string parameter, string method, float time, object argument = null)
        {
            if (!clips.TryGetValue(parameter, out List<ClipEvent> events)) clips[parameter] = events = new List<ClipEvent>();
            events.Add(new ClipEvent { time = time, method = method, argument = argument });
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, c) => h * 31 + c);
            hashes[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) { Play(name); }

        public void SetTrigger(int id) { Play(hashes[id]); }

        public void SetBool(string name, bool value)
        {
            bool old = bools.TryGetValue(name, out bool b) && b;
            bools[name] = value;
            if (value && !old) Play(name);
            else if (!value && current == name) current = null;
        }

        private bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name) { return integers.TryGetValue(name, out int i) ? i : 0; }

        private void Play(string parameter)
        {
            if (!gameObject.activeInHierarchy) return;
            current = parameter;
            clipStart = Time.now;
            nextEvent = 0;
            version++;
        }

        private void OnEnable() { Play(""); }

        private void OnDisable()
        {
            current = null;
            integers.Clear();
            bools.Clear();
        }

        private void Update()
        {
            if (current == null || !clips.TryGetValue(current, out List<ClipEvent> events) || events.Count == 0) return;
            int playing = version;
            while (nextEvent < events.Count && Time.now + 1e-6 >= clipStart + events[nextEvent].time)
            {
                ClipEvent e = events[nextEvent++];
                if (e.argument == null) gameObject.SendMessage(e.method);
                else gameObject.SendMessage(e.method, e.argument);
                if (version != playing || current == null) return;
            }
            if (nextEvent == events.Count && GetBool(current))
            {
                clipStart += events[events.Count - 1].time;
                nextEvent = 0;
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            integers = new Dictionary<string, int>();
            bools = new Dictionary<string, bool>();
            current = null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        /// <summary>A screen unit is a world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        internal Vector2 min { get { return new Vector2(center.x - size.x / 2, center.y - size.y / 2); } }
        internal Vector2 max { get { return new Vector2(center.x + size.x / 2, center.y + size.y / 2); } }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    /// <summary>An axis-aligned box at its transform's position plus its offset.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds
        {
            get { return new Bounds { center = transform.position + (Vector3)offset, size = size }; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>The nearest collider on a layer of the mask that the ray meets within distance;
        /// a zero direction gives the collider that holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestDistance = float.MaxValue;
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            foreach (Collider2D c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float enter = 0, exit = float.MaxValue;
                if (length == 0)
                {
                    if (!Holds(b, origin)) continue;
                }
                else if (!Slab(origin.x, direction.x / length, b.min.x, b.max.x, ref enter, ref exit)
                    || !Slab(origin.y, direction.y / length, b.min.y, b.max.y, ref enter, ref exit)
                    || enter > distance)
                {
                    continue;
                }
                if (enter < bestDistance)
                {
                    bestDistance = enter;
                    best.collider = c;
                    best.point = length == 0 ? origin : origin + direction / length * enter;
                }
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Engine.Colliders().Where(c =>
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
                Bounds b = c.bounds;
                float dx = point.x - Math.Clamp(point.x, b.min.x, b.max.x);
                float dy = point.y - Math.Clamp(point.y, b.min.y, b.max.y);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        internal static bool Holds(Bounds b, Vector2 p)
        {
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
