/*
 * Seeds the chosen material's _seedWaveOffset with the object's instance ID, so each object gets
 * its own seed.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public sealed class WavingPaperConfig : MonoBehaviour {

	[SerializeField]
	private int _materialId;

	void Awake () {
		int instanceId = gameObject.GetInstanceID();
		GetComponent<Renderer>().materials[_materialId].SetInt("_seedWaveOffset", instanceId);
	}
}
