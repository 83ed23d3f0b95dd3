/*
 * Shows a need icon with a backdrop over an entity and fades both in and out on a countdown.
 * switchIconsOn asks the entity's current state for the icon sprite, fits it into the box captured
 * in Awake and starts the timer. Update drains the timer at twice real time and sets the alpha of
 * the icon and backdrop. switchIconsOff hides both and parks the timer at -1. BageBase is the
 * contract that CityBage also implements.
 */
using UnityEngine;

public class Bage: BageBase {
	
	static float maxVisibleTimer = 10;
	public UISprite needIcon;
	public GameObject needBack;

	float iconVisibleTimer = 0;
	EntityBase myState;
    /// <summary>
    /// Captures the icon's authored scale and position before any sprite change, so switchIconsOn
    /// can fit new sprites back into that box; this must run before the first switchIconsOn.
    /// </summary>
    void Awake()
    {
        myState = GetComponent<EntityBase>();
        iconScale = needIcon.transform.localScale;
        iconPos = needIcon.transform.localPosition;
    }
	// Update is called once per frame
	void Update () 
	{
		if(iconVisibleTimer>0&&myState!=null)
		{
			// Any state other than "wait" hides the icons, and they stay hidden because the timer
			// is now negative.
			if(myState.currentState!=null&&myState.currentState.name!="wait")
				switchIconsOff();
		    float alpha = 0;
			iconVisibleTimer-=Time.deltaTime*2;

			// Traced with the full timer of 10: above 9 alpha is 10 minus the timer, from 9 down
			// to 1 it is 1, and below 1 it equals the timer. At the doubled rate the icon fades in
			// and out over about half a second each and lasts about five seconds.
			if(iconVisibleTimer>maxVisibleTimer-1)
				alpha=(maxVisibleTimer-iconVisibleTimer);
			else if(iconVisibleTimer<1&&iconVisibleTimer>0)
				alpha = iconVisibleTimer;
			else if (iconVisibleTimer<=0)
			    switchIconsOff();
			else
				alpha=1;
            // Nothing is written when alpha is 0 (the icons were just hidden) or unchanged. The
            // backdrop alpha goes through Color32, so 0.5 becomes byte 127.
            if (alpha > 0 && alpha != needIcon.alpha)
            {
                needIcon.alpha = alpha;
                Color32 backColor = (Color32)needBack.transform.renderer.material.color;
                backColor.a = (byte)(alpha * 255);
                needBack.transform.renderer.material.color = backColor;
            }
		}
	}

    Vector3 iconScale;
    Vector3 iconPos;
    public override void switchIconsOn(string pName)
    {
        // pName is ignored here. The halved timer of 5 never passes 9, so there is no fade-in and
        // the icon shows for about 2.5 seconds.
        switchIconsOn(2);
    }
    public override void switchIconsOn(int div = 1)
    {
        if (needBack != null && needIcon != null)
        {

            iconVisibleTimer = maxVisibleTimer/div;
            string spriteName = string.Empty;
            if(myState!=null&&myState.currentState!=null)
            spriteName=myState.currentState.needIcon();
            // An empty sprite name, including the case with no entity or state, hides the icons
            // instead.
            if (spriteName == string.Empty)
                switchIconsOff();
            else
            {
                Color32 backColor = (Color32)needBack.transform.renderer.material.color;
                backColor.a = 255;
                needBack.transform.renderer.material.color = backColor;
                needIcon.alpha = 1;
                if (needIcon.spriteName != spriteName)
                {
                    needIcon.spriteName = spriteName;
                    needIcon.MakePixelPerfect();
                    Vector3 locSc=needIcon.transform.localScale;
                    // Fits the pixel-sized sprite into the captured box by its longer side: a 32
                    // by 64 sprite is taller, so x becomes iconScale.x times 0.5 and y stays
                    // iconScale.y.
                    if(locSc.x<needIcon.transform.localScale.y)
                        needIcon.transform.localScale=new Vector3(iconScale.x*(needIcon.transform.localScale.x/needIcon.transform.localScale.y),iconScale.y,iconScale.z);
                    else
                    needIcon.transform.localScale=new Vector3(iconScale.x,iconScale.y*(needIcon.transform.localScale.y/needIcon.transform.localScale.x),iconScale.z);
                    needIcon.transform.localPosition=iconPos;


                }
                if (!needBack.gameObject.activeSelf)
                    needBack.gameObject.SetActive(true);
                if (!needIcon.gameObject.activeSelf)
                    needIcon.gameObject.SetActive(true);
            }
        }
    }

    public override void switchIconsOff()
    {
        iconVisibleTimer = -1;
        if (needBack != null && needBack.gameObject.activeSelf)
            needBack.gameObject.SetActive(false);
        if (needIcon != null && needIcon.gameObject.activeSelf)
            needIcon.gameObject.SetActive(false);

    }
}
public abstract class BageBase : MonoBehaviour
{
    public abstract void switchIconsOn(int div = 1);
    public abstract  void switchIconsOn(string pName);
    public abstract void switchIconsOff();
}
