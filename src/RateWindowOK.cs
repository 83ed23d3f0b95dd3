/*
 * Forwards a click to the current rate window's Ok.
 */
using UnityEngine;

public class RateWindowOK : MonoBehaviour {

	void OnClick () {		
		RateWindow.instance.Ok ();
	}
}
