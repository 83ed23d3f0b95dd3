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
	IEnumerator shower(){
		float i = 1;
		while (i>0){i-=Time.deltaTime/2f; yield return null; img.fillAmount = i;}
		yield return null;
		gameObject.SetActive(false);
	}
	public void hide(){
		if (gameObject.activeSelf){
			enableAnchors(true);
			Control.Enable();
			StartCoroutine(shower());
		}
	}
	void enableAnchors(bool pEna){
		foreach (UIAnchor a in disabling) a.gameObject.SetActive(pEna);
	}
}
