/*
 * Lays out quest stickers in a grid of four columns and handles picking one. numItems reuses or
 * creates StickerItem objects and switches them on or off, and choiceItem raises the picked
 * sticker's page and shows its quest in the request panel. Items are never destroyed, so the
 * visible set is whatever getItems returns.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class StickerItemsContainer : MonoBehaviour {
    private const int maxCollumns = 4;
    public StickerItem StickerItem;
    public ReqItemsContainer req;
    public float CellWidth = 190.0f;
    public float CellHeight = 190.0f;

    public List<StickerItem> itemsList = new List<StickerItem>();

    public int numItems {
        // Counts only active items, while the setter grows the whole list.
        get {return getItems().Count;}
        set {
            int oldCount = itemsList.Count;
            if (value > oldCount) {
                for (int i = oldCount; i < value; ++i) {
                    AddNewItem();
                }
            }

            // Only items that existed before the call are switched; new ones keep their created
            // state.
            for (int i = 0; i < oldCount; ++i) {
                if (i < value) {
                    itemsList[i].gameObject.SetActive(true);
                } else {
                    itemsList[i].gameObject.SetActive(false);
                }
            }
        }
    }


    public List<StickerItem> getItems() {
        List<StickerItem> items = new List<StickerItem>();        
        for (int i = 0; i < itemsList.Count; ++i) {
            if (itemsList[i].gameObject.activeSelf) {
                items.Add(itemsList[i]);
            }
        }
        return items;
    }

    private void AddNewItem() {
        int index = itemsList.Count;
        int row = index / StickerItemsContainer.maxCollumns;
        // Index 6 gives row 1 and column 2, placed at (380, -190) with 190-unit cells.
        int column = index - StickerItemsContainer.maxCollumns * row;

        StickerItem item = Instantiate(StickerItem) as StickerItem;
        item.transform.parent = transform;
        item.transform.localScale = StickerItem.transform.localScale;
        item.transform.localPosition = new Vector3(column * CellWidth, row *- CellHeight, 0.0f);
        item.transform.localRotation = Quaternion.identity;
        item.cont = this;

        itemsList.Add(item);
    }

    public void choiceItem(StickerItem pItem) {
        foreach (StickerItem item in getItems()) {
           // Every visible page goes back to the prefab's page position before one is raised.
           item.page.localPosition = StickerItem.page.localPosition;
        }    
        // Raises the picked page by 30 units over 0.2 seconds.
        HOTween.To(pItem.page, 0.2f, new TweenParms().Prop("localPosition", pItem.page.localPosition + new Vector3(0f, 30f, 0f)));
        // A negative time marks a quest without a time limit.
        if (pItem.time < 0) {
            req.showQuest(pItem.myQuest);
        } else {
            req.showTimedQuest(pItem.myQuest, pItem.time);
        }
        // The quest is also stored on the shared ReqItemsContainer instance.
        ReqItemsContainer.instance.myQuest = pItem.myQuest;
    }
}
