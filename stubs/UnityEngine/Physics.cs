// Stand-in for the Unity engine's physics components: Collider, Rigidbody and HingeJoint
// (plain: nothing is simulated, so no force moves a body and no trigger message is sent).
namespace UnityEngine
{
    public enum ForceMode { Impulse = 1 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Rigidbody : Component
    {
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }
}
