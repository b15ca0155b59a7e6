/*
 * Each ToggleFadeIn call flips the sibling Animator's fadeIn bool parameter.
 */
using UnityEngine;

public class EMUI_Animations : MonoBehaviour {
	public void ToggleFadeIn() {
		Animator anim = GetComponent<Animator> ();
		anim.SetBool ("fadeIn", anim.GetBool ("fadeIn") ? false : true);
	}
}
