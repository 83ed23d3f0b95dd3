/*
 * A gift row's button: captioned from GET_GIFT, and a click claims the linked gift.
 */
using UnityEngine;

public class PresentOk : MonoBehaviour {
	public PresentItem item;
	public UILabel label;

	void Start() {
		label.text = Language.GetValue ("GET_GIFT");
	}

	void OnClick () {	
		item.got ();
	}
}
