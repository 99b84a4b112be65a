// Stand-in for the Unity engine (not a rebuild): game objects, components, transforms and behaviours with the
// engine's null rules, as far as the level's scripts call them. Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Destruction takes effect at once here, removing the object from the scene mid-frame;
        /// Unity delays it until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o) { if (o) o.Kill(); }
        internal virtual void Kill() => destroyed = true;

        public static Object FindObjectOfType(Type type) =>
            GameObject.live.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        // A clone of the object, its components' fields and its children, named "NAME(Clone)"; references
        // into the cloned hierarchy are pointed at the clone, as the engine does.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = (original as GameObject).Clone(map, null);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                        else if (value is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (!(b[i] is null) && map.TryGetValue(b[i], out var m)) b[i] = m;
                            f.SetValue(c, b);
                        }
                    }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal bool prefab;
        internal List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any tag string is accepted here; Unity throws when a tag not defined in the project is
        /// set.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        // Objects of the loaded scene that are active in its hierarchy; prefabs are assets, not in the scene.
        internal static IEnumerable<GameObject> live => all.Where(g => g.activeInHierarchy && !g.root.prefab).ToList();
        GameObject root => transform.parent is null ? this : transform.parent.gameObject.root;

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (!value) foreach (var b in Behaviours()) b.routines.Clear();
        }

        internal IEnumerable<MonoBehaviour> Behaviours() =>
            components.OfType<MonoBehaviour>().Concat(transform.children.SelectMany(t => t.gameObject.Behaviours())).ToList();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name);

        // How the host hands the scripts a contact or a button press: every behaviour with the method gets it.
        public void SendMessage(string method, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) Engine.Call(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(name) { tag = tag, active = active };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.Attach(parent);
            foreach (var c in components)
            {
                var k = (Component)c.Copy();
                k.gameObject = g;
                k.Reset();
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var t in transform.children) t.gameObject.Clone(map, g.transform);
            return g;
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            foreach (var c in components) c.destroyed = true;
            foreach (var b in components.OfType<MonoBehaviour>()) b.routines.Clear();
            foreach (var t in transform.children.ToList()) t.gameObject.Kill();
            transform.Attach(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        internal virtual void Reset() { }
        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal void Attach(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Attach(value);
                position = pos;
                rotation = rot;
            }
        }
        public Vector3 position
        {
            get => up is null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up is null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }
        public Quaternion rotation
        {
            get => up is null ? localRotation : up.rotation * localRotation;
            set => localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation, Space relativeTo) =>
            position = position + (relativeTo == Space.Self ? rotation * translation : translation);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public enum Space { World, Self }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<(IEnumerator routine, double until, int frame)> routines = new List<(IEnumerator, double, int)>();

        internal override void Reset()
        {
            started = false;
            routines = new List<(IEnumerator, double, int)>();
        }

        // Runs the routine up to its first yield; the player loop resumes it when its wait has passed.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), Engine.frame));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
