/*
 * Shows a hint panel that lists the required items of an entity's state along with the item and
 * time that state produces. While the panel is enabled, it hides the visible labels of
 * SeedMenuContainer and the task menu's main button, and it restores both when disabled. A
 * ShowHideTweener on the object, when present, performs the animated show and hide; otherwise the
 * panel is deactivated directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Hint : MonoBehaviour
{
    public bool visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            ShowHideTweener shtw = GetComponent<ShowHideTweener>();

            if (value)
            {
                gameObject.SetActive(value);

                if (shtw)
                    shtw.Show();
            }
            else
                if (shtw) shtw.Hide();
                else
                    OnHide();
        }
    }

    public UILabel label;
    public UILabel count;

    public HintItem[] Items;

    void OnEnable()
    {
        enableLabels(false);
    }

    void OnDisable()
    {
        enableLabels(true);
    }

    void enableLabels(bool enable)
    {
        UILabel[] labels = SeedMenuContainer.instance.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel item in labels)
        {
            if (!enable && item.gameObject.activeSelf)
            {
                // The password flag is used as a marker for labels hidden here, so enabling
                // restores only those labels.
                item.password = true;
                item.gameObject.SetActive(enable);
            }
            else if (enable && item.password)
            {
                item.password = false;
                // Restored labels are reactivated only while the seed menu itself is active.
                if (SeedMenuContainer.instance.gameObject.activeSelf)
                    item.gameObject.SetActive(enable);
            }
        }


        if (TaskMenu.instance != null && TaskMenu.instance.gameObject.activeSelf)
        {
            if (enable)
                TaskMenu.instance.mainItem.ShowButton();
            else
                TaskMenu.instance.mainItem.HideButton();
        }
    }

    /// <summary>
    /// The setter turns on the first value entries of Items and turns the rest off, clamped to
    /// Items.Length. Example: with 5 entries and a value of 3, entries 0 to 2 are on.
    /// </summary>
    int activeItems
    {
        get { return getActiveItems().Count; }
        set
        {

            int itemsCount = Items.Length;

            if (value > itemsCount)
                value = itemsCount;

            for (int i = 0; i < itemsCount; i++)
            {
                if (i < value)
                    Items[i].gameObject.SetActive(true);
                else
                    Items[i].gameObject.SetActive(false);
            }
        }
    }

    List<HintItem> getActiveItems()
    {
        List<HintItem> result = new List<HintItem>();
        foreach (HintItem item in Items)
        {
            if (item.gameObject.activeSelf)
                result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Returns false for a null entity or a state with no required items, and true once the panel
    /// is filled.
    /// </summary>
    public bool init(EntityBase pEs, string pState)
    {


        if (pEs)
        {
            EntityStateType state = pEs.GetStateByName(pState);

            if (state == null || state.requiredItems == null || state.requiredItems.Length < 1)
                return false;

            activeItems = state.requiredItems.Length;
            List<HintItem> shownItems = getActiveItems();
            int shownCount = shownItems.Count;
            for (int i = 0; i < shownCount; i++)
            {
                shownItems[i].init(state.requiredItems[i]);
            }

            label.text = "No Drop?";
            count.text = string.Empty;
            // The last drop that is not experience sets the text. With no such drop, the "No
            // Drop?" text stays.
            foreach (EntityDropItem item in state.dropItems)
            {
                if (item.itemType != "experience")
                {
                    label.text = Language.GetValue(item.itemType);
                    count.text = Language.GetValue("MAKE_FOR", item.maxCount.ToString(), Clocks.secToStr(state.timer));
                }
            }


            return true;
        }
        return false;
    }

    void OnHide() { gameObject.SetActive(false); }
}
