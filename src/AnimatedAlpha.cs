/*
 * Each frame, copies the public alpha to a UIWidget and a UIPanel on this object, whichever of
 * them exist.
 */
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	
	private UIWidget mWidget;
	private UIPanel mPanel;
	
	public float alpha = 1.0f;
	
	void Awake()
	{ 
	    mWidget = GetComponent<UIWidget>();
		mPanel = 	GetComponent<UIPanel>();
		// Applies the alpha once at startup, before the first frame renders.
		Update ();
	}

    void Update()
	{
		if( mWidget != null )
			mWidget.alpha = alpha;
        if( mPanel != null )
			mPanel.alpha = alpha;
	}
}
