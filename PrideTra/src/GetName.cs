/*
 * Shows the name of example m_Index from an ExamplesController on the grandparent, if present.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetName : MonoBehaviour {

	public int m_Index = 0;

	void Start() {
		Text text = GetComponent<Text> ();
		ExamplesController controller = transform.parent.parent.GetComponent<ExamplesController> ();
		if (controller)
			text.text = controller.m_Examples [m_Index].Name;
	}
}
