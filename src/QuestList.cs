/*
 * Builds and orders the quest journal list from StoryList.active. init sizes a pool of
 * QuestListItem rows, binds each to a quest and subscribes to item updates on the own farm, or
 * shows the lost panel on a friend's farm. Update and checkAll drive a countdown that ends in
 * CheckStory, which refreshes every row, sorts them and slides each to its slot. The rows are
 * reused and only turned on or off, never destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestList : MonoBehaviour {

    public QuestListItem ItemPrefab;
    public GameObject LostObject;
    public UILabel lostLabel;

    public float CellHeight = 250.0f;
    private float checkTime = 1f;

    private List<QuestListItem> Items = new List<QuestListItem>();

    int numItems {
         get {return Items.Count;}
         set {
            int count = Items.Count;
            // Grows the pool as needed; a shrink only deactivates rows.
            if (value > count) {
                for (int i = count; i < value; ++i) {
                    AddNewItem();
                }
            }

            // Loops over the old count only, so rows just added keep the active state they were
            // created with.
            for (int i = 0; i < count; ++i) {
                if (i < value) {
                    Items[i].gameObject.SetActive(true);
                } else {
                    Items[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void AddNewItem() {
        float index = Items.Count;
        
        QuestListItem item = Instantiate(ItemPrefab) as QuestListItem;
        item.transform.parent = transform;
        item.transform.localScale = ItemPrefab.transform.localScale;
        // Rows stack downward: index 2 with CellHeight 250 is placed at y = -500.
        item.transform.localPosition = new Vector3(0.0f, index *- CellHeight, 0.0f);
        // noPos holds the row's slot and breaks ties in sortByState.
        item.noPos = (int)index;

        Items.Add(item);
    }

    public List<QuestListItem> getItems() {
        List<QuestListItem> items = new List<QuestListItem>();        
        for (int i = 0, il = Items.Count; i < il; ++i) {
            if (Items[i].gameObject.activeSelf) {
                items.Add(Items[i]);
            }
        }
        return items;
    }

    public void init() {
        // Removing first keeps repeated init calls from subscribing checkAll more than once.
        PlayerItems.ItemsUpdatedEvent -= checkAll;
        if (Profile.MyFarm) {
            LostObject.SetActive(false);
            numItems = StoryList.active.Count;
            for (int i = 0; i < StoryList.active.Count; i++) {
                // Every quest gets a row because numItems was set to the same count just before.
                Items[i].init(StoryList.active[i]);
            }
            PlayerItems.ItemsUpdatedEvent += checkAll;
        } else {
            numItems = 0;
            LostObject.SetActive(true);
            Profile.curFriend.clickLost();
        }
    }

    public void playBubble(StoryQuest quest) {
        init();
        if (Profile.MyFarm && StoryList.active.Contains(quest)) {
            for (int i = 0; i < Items.Count; i++) {
                if (Items[i].quest == quest) {
                    Items[i].playBubble();
                }
            }
        }
    }
    
    public void lost(int cnt){
        if (cnt < 1) {
            // A count below one turns off every clicker.
            Entities.disableAllClickers();
        }
        lostLabel.text = cnt.ToString();
    }

    void RunChecking(bool now = false){
        // 0.001 makes the check run on the next frame; 1 delays it by about a second.
        checkTime = now ? 0.001f : 1f;
    }

    void checkAll() {
        checkAll(false);
    }

    public void checkAll(bool now = false) {
        if (gameObject.activeInHierarchy) {
            RunChecking(now);
        } else {
            // Outside the hierarchy it still runs when the request window is open: a countdown
            // when the journal itself is active, otherwise an immediate CheckStory.
            if (GUID.instance.naw.gameObject.activeSelf) { //Открыт стикерс или вообще реквест
                if (gameObject.activeSelf) {// Открыт журнал
                    RunChecking(now);
                } else {//Откры реквест для квеста
                    CheckStory();
                }
            }

        }
    }

    public void zeroProgress() {
        for (int i = 0; i < Items.Count; i++) {
            if (Items[i].quest != null) {
                // prognum -1 makes the next check take a fresh reading without flagging progress.
                Items[i].prognum = -1;
                Items[i].quest.progress = false;
            }
        }
        RunChecking(false);
    }

    private static int sortByState(QuestListItem i1, QuestListItem i2) {
        // Inactive rows go after active ones, and two inactive rows keep their slot order.
        if (!i2.gameObject.activeSelf)
            return i1.gameObject.activeSelf ? -1 : i1.noPos.CompareTo(i2.noPos);
        if (!i1.gameObject.activeSelf)
            return 1;
        int i1State = i1.quest.getState();
        int i2State = i2.quest.getState();
        // Active rows with a higher state come first, then by lower noPos.
        if (i1State > i2State)
            return -1;
        if (i1State < i2State)
            return 1;
        if (i1.noPos < i2.noPos)
            return -1;
        if (i1.noPos > i2.noPos)
            return 1;
        return 0;
    }
    
    private void Update() {
        if (!Profile.MyFarm) {
            return;
        }
        if (checkTime > 0) {
            checkTime -= Time.deltaTime;
            // Once it runs out, checkTime stays negative and no further check happens until
            // RunChecking sets it again.
            if (checkTime <= 0f) {
                checkTime = -1f;
                CheckStory();
                checkTime = -1;
            }
        }
    }

    private void CheckStory() {
        if (!Profile.MyFarm || !Profile.loaded) {
            return;
        }
        foreach (QuestListItem item in Items) {
            item.check();
        }

        Items.Sort(sortByState);

        // After the sort, each row's position in the list becomes its new slot, with its slide
        // target at -i * CellHeight.
        for (int i = Items.Count - 1; i >= 0; i--) {
            Items[i].noPos = i;
            Items[i].moveTo((int)(0 - i * CellHeight));
        }
    }
}
