/*
 * Sets a per-object integer "_seed" on one of the renderer's materials, using the GameObject's
 * instance ID, once in Awake.
 */
using UnityEngine;

namespace PrideTra
{
    [RequireComponent(typeof(Renderer))]
    public sealed class CardboardDeformConfig : MonoBehaviour
    {
        [SerializeField] private int _materialId = 0;

        private void Awake()
        {
            var seed = gameObject.GetInstanceID();
            GetComponent<Renderer>().materials[_materialId].SetInt("_seed", seed);
        }
    }
}
