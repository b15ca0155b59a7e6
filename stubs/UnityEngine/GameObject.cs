// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, with the
// component lifecycle (Awake and OnEnable at AddComponent, Start before the first Update,
// OnDisable and OnDestroy when destroyed) and the message calls (SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Finds and calls a message method (Awake, Update, ...) declared on an object's class or its bases.</summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (Cache.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return Cache[(type, name)] = found;
        }

        /// <summary>Calls the message; an exception is logged, as Unity does, and false is returned when there is no receiver.</summary>
        public static bool Send(object target, string name, object value = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
                return false;
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        bool _activeSelf = true;
        internal Scene Scene;

        public GameObject(string name)
        {
            this.name = name;
            Scene = SceneManager.GetActiveScene();
            Player.Register(this);
            AddComponent<Transform>();
        }

        public Transform transform => ComponentList.Count > 0 ? (Transform)ComponentList[0] : null;

        public GameObject gameObject => this;

        /// <summary>
        /// The tag is always Untagged in this stub and has no setter, whereas Unity lets scripts
        /// assign any defined tag.
        /// </summary>
        public string tag { get; } = "Untagged";

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
                Player.ActivationChanged(this, activeInHierarchy);
        }

        /// <summary>
        /// RequireComponent and DisallowMultipleComponent are never consulted here, whereas Unity's
        /// AddComponent also adds the required components and refuses a second component of a
        /// disallowed type.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.Attach(this);
            ComponentList.Add(component);
            Player.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => ComponentList.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => ComponentList.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Hierarchy().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.ComponentList.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.Children.ToList())
                foreach (GameObject go in child.gameObject.Hierarchy())
                    yield return go;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in ComponentList.ToList())
                if (c is MonoBehaviour)
                    received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        internal void MoveToScene(Scene target)
        {
            foreach (GameObject go in Hierarchy())
                go.Scene = target;
        }

        internal GameObject CloneInto(Transform parent)
        {
            var copy = (GameObject)CopyObject();
            typeof(GameObject).GetField(nameof(ComponentList), BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(copy, new List<Component>());
            copy.name = parent == null && transform.parent == null ? name + "(Clone)" : name;
            copy.Scene = SceneManager.GetActiveScene();
            Player.Register(copy);
            foreach (Component c in ComponentList)
            {
                var cc = (Component)c.CopyObject();
                cc.Attach(copy);
                copy.ComponentList.Add(cc);
            }
            copy.transform.Reset(parent);
            foreach (Transform child in transform.Children.ToList())
                child.gameObject.CloneInto(copy.transform);
            foreach (Component cc in copy.ComponentList.Skip(1))
                Player.ComponentAdded(cc);
            return copy;
        }

        internal override void OnDestroyed()
        {
            foreach (Component c in ComponentList.ToList())
                c.OnDestroyed();
            base.OnDestroyed();
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        public override string name { get => _gameObject?.name; set => _gameObject.name = value; }

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject?.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>
        /// The options argument is ignored and nothing is logged when no behaviour receives the
        /// message, unlike Unity with RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject go in gameObject.Hierarchy().Where(go => go.activeInHierarchy))
                go.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        internal override void OnDestroyed()
        {
            if (_destroyed)
                return;
            if (this is MonoBehaviour behaviour)
                Player.BehaviourDestroyed(behaviour);
            base.OnDestroyed();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour behaviour)
                    Player.EnabledChanged(behaviour, value);
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken, Started, Enabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Player.StopCoroutine(this, routine);

        public void StopAllCoroutines() => Player.StopAllCoroutines(this);
    }
}
