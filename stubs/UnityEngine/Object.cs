// Stand-in for the game engine (not the engine itself): objects, game objects, components,
// behaviours and transforms, with the lifecycle that Engine's frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && IsDead); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed, at once and with its children; a component passed
            // here is left as it is, while Unity removes that component and puts off any
            // destruction until the end of the current frame.
            if (obj is GameObject go) Engine.DestroyObject(go);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // Given a child object, or a component on one, this marks the root as kept; Unity
            // keeps only root objects and just warns when given a child.
            go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Copies the object with its children and components; references that point
        /// inside the original point into the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Object clone in map.Values)
            {
                if (clone is Component c && !(c is Transform)) FixReferences(c, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            // The rotation argument is ignored here, while Unity sets the copy's rotation from it.
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                // Every field, private ones too, is copied shallowly, so a list or other reference
                // field is shared with the original; Unity copies only serialized fields, with
                // their own lists, and gives other fields their defaults.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = go;
                clone.ResetState();
                go.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void FixReferences(Component clone, Dictionary<Object, Object> map)
        {
            for (Type type = clone.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) field.SetValue(clone, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object item && map.TryGetValue(item, out Object m)) copy.SetValue(m, i);
                        }
                        field.SetValue(clone, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        /// <summary>Itself first, then children depth first in child order; active ones only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t) found.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        /// <summary>
        /// A message that no component has is dropped silently, while Unity's default SendMessage
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }

        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool IsDead { get { return destroyed || gameObject.destroyed; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual void ResetState() { awoken = false; started = false; }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Routine> routines = new List<Routine>();
        internal List<KeyValuePair<double, string>> invokes = new List<KeyValuePair<double, string>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Engine.Resume(this, r);
            return new Coroutine();
        }

        public void StopAllCoroutines()
        {
            foreach (Routine r in routines) r.stopped = true;
            routines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<double, string>(Time.now + time, methodName));
        }

        internal override void ResetState()
        {
            base.ResetState();
            routines = new List<Routine>();
            invokes = new List<KeyValuePair<double, string>>();
        }
    }

    internal class Routine
    {
        public IEnumerator body;
        public bool stopped;
        public int frame;
        public double wakeAt;
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position is the parent's world position plus the local one, without the parent
            // rotation and scale that Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Set by the host; the world position is kept, as the engine keeps it.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = null;
                if (value != null) Attach(value);
                position = world;
                if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
                else if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
            }
        }

        internal void Attach(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void Translate(Vector3 translation) { position = position + translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        /// <summary>
        /// Only the position is added or taken away here; Unity's TransformPoint and
        /// InverseTransformPoint also apply rotation and scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return position + point; }

        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }
    }
}
