// Stand-in for the Unity engine: Transform, the object hierarchy. Plain geometry: a child's world
// position is its parent's position plus its local position; rotations are multiplied.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A transform's parent link and its parent's Children list change together, in SetParent,
    /// Reset and OnDestroyed.
    /// </summary>
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles => localRotation.eulerAngles;

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
            if (_parent != null)
                gameObject.MoveToScene(_parent.gameObject.Scene);
            // Only the world position is kept here, while Unity with worldPositionStays also keeps
            // the world rotation and scale.
            if (worldPositionStays)
                position = world;
            if (wasActive != gameObject.activeInHierarchy)
                Player.ActivationChanged(gameObject, gameObject.activeInHierarchy);
        }

        internal void Reset(Transform newParent)
        {
            typeof(Transform).GetField(nameof(Children), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(this, new List<Transform>());
            _parent = newParent;
            _parent?.Children.Add(this);
        }

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }

        /// <summary>
        /// This moves along world axes, while Unity's Translate without a Space argument moves
        /// along the transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.Children.FirstOrDefault(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        internal override void OnDestroyed()
        {
            _parent?.Children.Remove(this);
            base.OnDestroyed();
        }
    }
}
