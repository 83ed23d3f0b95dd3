/*
 * Shows a column of page indicator sprites, cloning the Indicator template as needed. Awake puts
 * the template in the list, so numPages and pageIndex only work after Awake. numPages grows the
 * list and sets which sprites are active, and pageIndex marks one sprite selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavBarContainer : MonoBehaviour
{
    public UISprite Indicator;

    private List<UISprite> Indicators;

    public int pageIndex
    {
        set
        {
            int count = Indicators.Count;

            // An index past the end changes nothing, and a negative index marks every sprite not
            // selected.
            if (value >= count)
            {
                return;
            }

            for (int i = 0; i < count; ++i)
            {
                if (i == value)
                {
                    Indicators[i].spriteName = "page_selected";
                    Indicators[i].depth = 4;
                }
                else
                {
                    Indicators[i].spriteName = "page_notselected";
                    Indicators[i].depth = 5;
                }
            }
        }
    }

    public int numPages
    {
        set
        {
            int count = Indicators.Count;
            
            // The list only grows; a smaller value just deactivates the extra sprites.
            if (value > count)
            {
                for (int i = count; i < value; i++)
                {
                    UISprite clone = Instantiate(Indicator) as UISprite;
                    clone.transform.parent = Indicator.transform.parent;
                    clone.transform.localScale = Indicator.transform.localScale;
                    // Clones sit 85 units apart vertically; for i = 1, y is the template's world y
                    // plus 119.
                    clone.transform.localPosition = new Vector3(0.0f, Indicator.transform.position.y + 34.0f + 85 * i, 0.0f);
                    Indicators.Add(clone);
                }
            }

            for (int i = 0; i < count; ++i)
            {
                if (i < value)
                {
                    Indicators[i].gameObject.SetActive(true);
                }
                else
                {
                    Indicators[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void Awake()
    {
        Indicators = new List<UISprite>();

        Indicators.Add(Indicator);
    }
}
