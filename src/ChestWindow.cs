/*
 * Displays a chest's drop slots and paid-open buttons. init fills the localized labels, marks each
 * item opened when its index digit appears in the chest's opened string, and prices the buttons by
 * how many chests were already opened. Close can collect the reward through Chestprocessor before
 * hiding.
 */
using UnityEngine;

public class ChestWindow : MonoBehaviour
{
    public UILabel title;
    public UILabel closeLabel;
    public UILabel titleHave;
    public UILabel titleCan;
    public UILabel titlePlay;
    public static ChestWindow instance;
    public chestButton[] buttons;
    public ChestItem[] items;
    private chestData data;

    public void init(chestData pData) {
        data = pData;
        title.text = Language.GetValue("CHEST");
        closeLabel.text = Language.GetValue("GET_CHEST");
        titlePlay.text = Language.GetValue("CHEST_PLAY"); titleCan.text = Language.GetValue("CHEST_CAN"); titleHave.text = Language.GetValue("CHEST_HAVE"); 
        for (int i = 0; i < data.dropItems.Length;i++ ) {
            if (items[i] != null) 
                items[i].init(data.dropItems[i], data.opened.Contains(i.ToString()));
        }
        // Cost in rubies is 3 for the first open, then 10, 20 and 30; from the fifth open on it is
        // 3 again.
        int pPrice = 3;
        switch (data.chestsOpened.Length) {
            case 1:
                pPrice = 10;
                break;
            case 2:
                pPrice = 20;
                break;
            case 3:
                pPrice = 30;
                break;
            default:
                pPrice = 3;
                break;
        }
        for (int i = 0; i < buttons.Length; i++) {
            // A button stays active only while its index is not in chestsOpened.
            buttons[i].init(pPrice, i, !data.chestsOpened.Contains(i.ToString()));
        }
    }
	
    public bool visible {
        get { return gameObject.activeSelf; }
		set {
			// Setting visibility also registers this window as the static instance.
			instance = this;
            ShowHideTweener show = GetComponent<ShowHideTweener>();
            if (value) {
                Control.Disable();
                gameObject.SetActive(true);
                if (show) show.Show();
			} else if (show) {
                show.Hide();
			} else {
                OnHide();
			}
		}
	}
    void OnHide() {
        gameObject.SetActive(false);
        Control.Enable();
    }

    public void Close(bool catchIt) {
        if (catchIt)
            Chestprocessor.instance.reward();
        visible = false;
    }
}
