// Stand-in for the Unity engine's animation: Animator (parameters and the played state kept as plain
// values; nothing is animated), AnimatorStateInfo, AnimatorControllerParameter and StateMachineBehaviour.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }

        public bool IsName(string name) => Animator.StringToHash(name) == fullPathHash;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        // Immutable, so a copy made by Instantiate does not share its values with the original.
        ImmutableDictionary<int, (AnimatorControllerParameterType type, object value)> _values =
            ImmutableDictionary<int, (AnimatorControllerParameterType, object)>.Empty;
        int _state;

        public static int StringToHash(string name)
        {
            int hash = name.GetHashCode();
            Names[hash] = name;
            return hash;
        }

        public float speed { get; set; } = 1f;

        /// <summary>The parameters set so far (there is no controller asset to declare them).</summary>
        public AnimatorControllerParameter[] parameters =>
            _values.Select(p => new AnimatorControllerParameter { name = Names[p.Key], type = p.Value.type }).ToArray();

        void Set(int id, AnimatorControllerParameterType type, object value) => _values = _values.SetItem(id, (type, value));

        T Get<T>(string name) => _values.TryGetValue(StringToHash(name), out var p) && p.value is T value ? value : default;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, true);

        public void SetBool(string name, bool value) => Set(StringToHash(name), AnimatorControllerParameterType.Bool, value);

        public bool GetBool(string name) => Get<bool>(name);

        public void SetInteger(string name, int value) => Set(StringToHash(name), AnimatorControllerParameterType.Int, value);

        public int GetInteger(string name) => Get<int>(name);

        public void SetFloat(string name, float value) => Set(StringToHash(name), AnimatorControllerParameterType.Float, value);

        public void Play(int stateNameHash, int layer, float normalizedTime) => _state = stateNameHash;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = _state };
    }

    /// <summary>A script on an animator state; the engine calls these when the state is entered, updated and left.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
