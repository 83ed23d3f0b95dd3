/*
 * A store grid cell filled by the type coroutine. After waiting for the end of the frame, it
 * writes pCount into each child label named "countLabel" and sets every child sprite, inactive
 * ones included, to the item name, resized pixel-perfect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreItem : MonoBehaviour
{
    string myName;

    public IEnumerator type(string pName, int pCount)
    {
        yield return new WaitForEndOfFrame();
        myName = pName;

        foreach (UILabel lab in gameObject.GetComponentsInChildren<UILabel>(true))
        {
            if (lab.name == "countLabel")
            {
                lab.text = pCount.ToString();
            }
        }

        foreach (UISprite spr in gameObject.GetComponentsInChildren<UISprite>(true))
        {
            spr.spriteName = myName;
            spr.MakePixelPerfect();
        }
    }
}
