/*
 * Shows a full-screen loading image that blocks input. show disables the listed anchors and
 * Control. hide re-enables them at once, then drains the image fill over about two seconds before
 * deactivating.
 */
using UnityEngine.UI;
using UnityEngine;

using System.Collections;

public class preloader : MonoBehaviour {

	public UIAnchor[] disabling;
	Image img;
	void Awake(){
		img = GetComponent<Image>();
	}
	public void show(){
		// A fade-out still running from hide would deactivate the preloader just shown.
		StopAllCoroutines();
		enableAnchors(false);
		gameObject.SetActive(true);
		Control.Disable();
		img.fillAmount = 1;
	}
	IEnumerator fadeOut(){
		float fill = 1;
		// Subtracting deltaTime/2 each frame takes the fill from 1 to 0 in about two seconds.
		while (fill>0){fill-=Time.deltaTime/2f; yield return null; img.fillAmount = fill;}
		yield return null;
		gameObject.SetActive(false);
	}
	public void hide(){
		// Only an active preloader fades, so repeated hide calls start no extra coroutines.
		if (gameObject.activeSelf){
			enableAnchors(true);
			Control.Enable();
			StartCoroutine(fadeOut());
		}
	}
	void enableAnchors(bool pEna){
		foreach (UIAnchor anchor in disabling) anchor.gameObject.SetActive(pEna);
	}
}
