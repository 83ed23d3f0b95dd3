/*
 * Close button captioned RATE_NO; a click runs the window's cancel callback before hiding the
 * window through GUID.
 */
using UnityEngine;

public class RateWindowClose : MonoBehaviour {
	public UILabel caption;

		void Awake () {
			caption.text = Language.GetValue ("RATE_NO");
		}
		void OnClick () {

				GUID.instance.rateWnd.Cancel ();
				GUID.instance.hideRateWindow ();

		}
}
