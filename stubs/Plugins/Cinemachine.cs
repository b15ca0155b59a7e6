// Stand-in for Cinemachine: the camera brain and the dolly cart that the scripts find or parent to; nothing moves.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineDollyCart : MonoBehaviour { }
}
