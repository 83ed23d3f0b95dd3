/*
 * Sets the sprite name on an attached UISprite, if there is one, and resizes it to pixel size.
 */
using UnityEngine;

public class DropSprite : MonoBehaviour {

    public EntityBase myEntity;
    public void init(string pName)
    {
        UISprite spr =  GetComponent<UISprite>();
        if (spr)
        { 
            spr.spriteName = pName;
            spr.MakePixelPerfect();
        }
    }
}
