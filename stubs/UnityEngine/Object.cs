// Stand-in for the Unity engine (UnityEngine.Object): objects that compare equal to null once destroyed,
// deferred Destroy, DontDestroyOnLoad, Instantiate as a plain copy, and the FindObjectOfType searches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        internal bool _destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => _id;

        public override string ToString() => $"{name} ({GetType().Name})";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => _id;

        static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!IsAlive(a) || !IsAlive(b))
                return !IsAlive(a) && !IsAlive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => IsAlive(o);

        public static void Destroy(Object obj)
        {
            if (IsAlive(obj))
                Player.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        /// <summary>The engine's own work when an object goes; overridden by GameObject and Component.</summary>
        internal virtual void OnDestroyed() => _destroyed = true;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>
        /// instantiateInWorldSpace is ignored here, so true and false give the same copy. In Unity
        /// it decides whether the world or the local position is kept under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, parent);
            Transform t = copy is Component c ? c.transform : (copy as GameObject)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return go.CloneInto(parent);
                case Component component:
                    GameObject copy = component.gameObject.CloneInto(parent);
                    int index = component.gameObject.GetComponents<Component>().ToList().IndexOf(component);
                    return copy.GetComponents<Component>()[index];
                default:
                    // A memberwise copy also copies the readonly _id, so the clone's GetInstanceID
                    // and hash equal the original's, and reference fields stay shared. Unity gives
                    // each copy a new instance ID and copies its serialized fields.
                    Object clone = (Object)original.MemberwiseClone();
                    clone.name = original.name + "(Clone)";
                    return clone;
            }
        }

        internal Object CopyObject() => (Object)MemberwiseClone();

        public static Object FindObjectOfType(Type type) => Find(type, false).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object =>
            Find(typeof(T), includeInactive).OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T), false).OfType<T>().ToArray();

        static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.ComponentList)
                    if (type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
                        yield return c;
            }
        }
    }

    /// <summary>A data asset; `ScriptableObject.CreateInstance` makes one and runs its Awake and OnEnable.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }
}
