// Stand-in for Unity's objects: Object, GameObject, Component, MonoBehaviour.
// A GameObject made with new joins the running scene; the host turns one into a prefab with
// Engine.MakePrefab. Instantiate copies an object with its children and components the way Unity
// serializes them: public fields not marked [NonSerialized] are copied (lists as new lists), and
// references that point into the copied hierarchy point at the copies.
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

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<object, object>();
            // Only a GameObject original works in this stub: a component original makes the cast
            // give null, and the next step throws. Unity instead clones the component's whole
            // object and returns the copied component.
            var root = Copy((original as GameObject).transform, null, copies);
            foreach (var pair in copies)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, copies);
            // Only play-on-awake audio starts for the copies here, while Unity also calls Awake on
            // each copied MonoBehaviour during Instantiate.
            foreach (var copy in copies.Values.OfType<GameObject>())
                Engine.Awake(copy);
            root.position = position;
            root.rotation = rotation;
            return root.gameObject as T;
        }

        static Transform Copy(Transform from, Transform parent, Dictionary<object, object> copies)
        {
            // The copy keeps the original's name in this stub, whereas Unity appends (Clone) to
            // the root copy's name.
            var go = new GameObject(from.gameObject.name) { tag = from.gameObject.tag };
            copies[from.gameObject] = go;
            copies[from] = go.transform;
            go.transform.Place(parent, from.localPosition, from.localAngle, from.localScale);
            foreach (var c in from.gameObject.components.Where(c => !(c is Transform)))
                copies[c] = go.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in from.children)
                Copy(child, go.transform, copies);
            return go.transform;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            var fields = from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !typeof(Delegate).IsAssignableFrom(f.FieldType));
            foreach (var f in fields)
            {
                var value = f.GetValue(from);
                if (value is IList list && f.FieldType.IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var item in list)
                        copy.Add(Map(item, copies));
                    value = copy;
                }
                f.SetValue(to, Map(value, copies));
            }
        }

        static object Map(object value, Dictionary<object, object> copies) =>
            value != null && copies.TryGetValue(value, out var copy) ? copy : value;

        /// <summary>The object leaves at the end of the frame, and then equals null.</summary>
        public static void Destroy(Object obj)
        {
            // Any other Object is ignored here, unlike Unity, which also destroys a single
            // component passed to Destroy.
            if (obj is GameObject go)
                Engine.removals.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go)
                go.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The first object of the scene with this tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(go => go.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Start runs before the first Update; both are found by name, as Unity does.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }
}
