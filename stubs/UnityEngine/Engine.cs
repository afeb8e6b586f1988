// Stand-in for the game engine (not the engine itself): the frame loop, and the host's own calls
// (not engine API): scene builders by build index, stepping frames, the mouse press, a reset.
// Messages are found by name, as the engine finds them: Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, OnTriggerEnter2D, OnTriggerExit2D, OnMouseDown and animation events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        private static int frameCount;
        private static Vector2? press;

        /// <summary>The builder of each build index: it makes that scene's objects.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static bool HasQuit { get { return Application.quit; } }

        /// <summary>Drops every object, stored pref, builder and clock, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.SetActive(false);
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            scenes.Clear();
            touching.Clear();
            PlayerPrefs.ints.Clear();
            Time.now = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.quit = false;
            Random.generator = new System.Random(1);
            Input.mousePosition = Vector3.zero;
            press = null;
            SceneManager.active = -1;
            SceneManager.pending = null;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds scene index.</summary>
        public static void LoadScene(int index)
        {
            SceneManager.pending = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep) DestroyObject(go);
            }
            SceneManager.active = index;
            scenes[index]();
        }

        /// <summary>Runs frames of dt seconds for a span of time, or until the application quits.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = 0; i < Math.Round(seconds / dt) && !Application.quit; i++) Tick(dt);
        }

        /// <summary>One frame: Start, Update, invokes and coroutines, triggers, then a scene load.</summary>
        public static void Tick(float dt)
        {
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (Behaviour b in Running())
            {
                if (b.started || !IsRunning(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            if (press is Vector2 point) Press(point);
            foreach (Behaviour b in Running()) if (b.started && IsRunning(b)) Send(b, "Update");
            foreach (MonoBehaviour m in Running().OfType<MonoBehaviour>())
            {
                foreach (KeyValuePair<double, string> invoke in m.invokes.ToArray())
                {
                    if (Time.now + 1e-6 < invoke.Key || m.IsDead) continue;
                    m.invokes.Remove(invoke);
                    Send(m, invoke.Value);
                }
                foreach (Routine r in m.routines.ToArray())
                {
                    if (!r.stopped && r.frame < frameCount && Time.now + 1e-6 >= r.wakeAt) Resume(m, r);
                }
            }
            // Trigger messages come after Update and coroutines in this stub's frame, whereas
            // Unity runs physics and its trigger callbacks before Update.
            StepTriggers();
            if (SceneManager.pending is int next) LoadScene(next);
        }

        /// <summary>A mouse press at a world point, taken in the next frame after Start: the nearest
        /// collider there gets OnMouseDown.</summary>
        public static void MouseDown(Vector2 point)
        {
            Input.mousePosition = point;
            press = point;
        }

        private static void Press(Vector2 point)
        {
            press = null;
            Collider2D hit = Colliders().Where(c => Physics2D.Holds(c.bounds, point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (hit != null) hit.gameObject.SendMessage("OnMouseDown");
        }

        /// <summary>Every component of type T on an active object, in the order they were made.</summary>
        public static List<T> All<T>()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToList();
        }

        private static bool IsRunning(Component c)
        {
            return !c.IsDead && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        private static List<Behaviour> Running()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Behaviour>().ToList();
        }

        internal static IEnumerable<Collider2D> Colliders()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        private static void StepTriggers()
        {
            List<Collider2D> colliders = Colliders().ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two overlapping colliders on different objects raise trigger messages
                    // here, with no isTrigger flag or Rigidbody2D needed; Unity needs both before
                    // it sends OnTriggerEnter2D or OnTriggerExit2D.
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
                    if (touching.ContainsKey((b, a))) (a, b) = (b, a);
                    now[(a, b)] = true;
                }
            }
            Dictionary<(Collider2D, Collider2D), bool> before = touching;
            touching = now;
            foreach ((Collider2D a, Collider2D b) in before.Keys.Where(k => !now.ContainsKey(k)))
            {
                if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerExit2D", b);
                if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in now.Keys.Where(k => !before.ContainsKey(k)))
            {
                if (Live(a, b)) a.gameObject.SendMessage("OnTriggerEnter2D", b);
                if (Live(a, b)) b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }

        // An enter message goes only while both colliders of the pair are still on and active.
        private static bool Live(Collider2D a, Collider2D b)
        {
            return a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        internal static void Resume(MonoBehaviour owner, Routine r)
        {
            bool more = r.body.MoveNext();
            if (r.stopped) return;
            if (!more)
            {
                owner.routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        internal static void Wake(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
            if (IsRunning(c)) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            MarkDestroyed(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c.awoken) Send(c, "OnDestroy");
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            foreach (Component c in go.components.ToArray()) Send(c, name, value, hasValue);
        }

        /// <summary>Calls the named method, public or private, inherited ones too, if c has it.</summary>
        internal static void Send(Component c, string name, object value = null, bool hasValue = false)
        {
            MethodInfo method = Find(c.GetType(), name, hasValue);
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message reaches the host's caller and ends the frame
                // there, while Unity logs such an exception and goes on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo Find(Type type, string name, bool hasValue)
        {
            if (methods.TryGetValue((type, name, hasValue), out MethodInfo found)) return found;
            var candidates = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            }
            found = candidates.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? candidates.FirstOrDefault();
            return methods[(type, name, hasValue)] = found;
        }
    }
}
