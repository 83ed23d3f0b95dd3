/*
 * A click sets Control.GUIClick and asks GUID to hide the presents window.
 */
using UnityEngine;

public class PresentClose : MonoBehaviour {

	void OnClick () {		
		Control.GUIClick = true;
		GUID.instance.hidePresents();
	}
}
