/*
 * One slot of the hidden-object panel. init shows either a found tick or the hint price, plus the
 * item sprite. Pressing an unfound slot that has a price buys a hint: if the player holds enough
 * of the price item, it is removed, the hint counter rises, the panel refreshes and the camera
 * moves to the hidden object. When the camera arrives, CameraAtPos counts the object as found and
 * removes it. If the player is short of the price, the bank window opens.
 */
using UnityEngine;

public class HoButtonScript : MonoBehaviour {
	public UISprite bgBtn;
	public UISprite rubyIcon;
	public UISprite item;
	public UILabel rubyCnt;
	public UISprite okIcon;
	private hiddenGameObject ho;
    private ItemPrice price;

	public void init(string pIco, bool found, ItemPrice pPrice) {
		price = pPrice;
        if (pPrice != null) {
            // Found slots hide the price and background and show only the tick; each toggle checks
            // activeSelf first.
            if (found) {
                if (rubyIcon != null && rubyIcon.gameObject.activeSelf) rubyIcon.gameObject.SetActive(false);
                if (rubyCnt != null && rubyCnt.gameObject.activeSelf) rubyCnt.gameObject.SetActive(false);
                if (bgBtn != null && bgBtn.gameObject.activeSelf) bgBtn.gameObject.SetActive(false);
                if (okIcon != null && !okIcon.gameObject.activeSelf) okIcon.gameObject.SetActive(true);
            } else {
                if (rubyIcon != null) {
                    if (!rubyIcon.gameObject.activeSelf) rubyIcon.gameObject.SetActive(true);
                    rubyIcon.spriteName = price.typeName;
                }
                if (rubyCnt != null) {
                    if (!rubyCnt.gameObject.activeSelf) rubyCnt.gameObject.SetActive(true);
                    rubyCnt.text = price.count.ToString();
                }
                if (bgBtn != null && !bgBtn.gameObject.activeSelf) bgBtn.gameObject.SetActive(true);
                if (okIcon != null && okIcon.gameObject.activeSelf) okIcon.gameObject.SetActive(false);
            }
        }
		// The sprite swap and pixel-perfect resize run only when the name changes, including for
		// slots without a price.
		if (item != null && item.spriteName != pIco) {
			item.spriteName = pIco;
			item.MakePixelPerfect();
		}
    }

	public void showTime(string pLost) {
		rubyCnt.text = pLost;
	}

	private void OnPress(bool pressed) {
		// A slot without a price (the round's result) sells no hint.
		if (pressed && price != null && Traning.isEnabled(EnableAction.HIDDEN_HELP)) {
			ho = HiddenObjectProcessor.getHidden(item.spriteName);
			if (ho != null) {
				if (PlayerItems.itemCount(price.typeName) >= price.count) {
					PlayerItems.RemoveItem(price.typeName, price.count, ho.gameObject, "hidden");
					HiddenObjectProcessor.hintCount++;
					HiddenObjectProcessor.instance.reInit();
					// Attached here and detached in CameraAtPos, so each purchase gets one arrival
					// callback.
					IsoCameraMove.cameraAtPosition += CameraAtPos;
					IsoCameraMove.SetTarget(ho.gameObject, false, true);
				} else GUID.instance.ShowBank(price.typeName, false, "Hidden Object");

				Control.GUIClick = true;
			}
		}
	}

	private void CameraAtPos(GameObject go, bool needShowMenu, bool pMoving) {
		// Detaching first keeps later camera moves from repeating the hit.
		IsoCameraMove.cameraAtPosition -= CameraAtPos;
		if (ho != null) {
			HiddenObjectProcessor.instance.hitTo(ho);
			ho.kill();
			Traning.changeState(EnableAction.HIDDEN_HIT);
		}
	}

	
}
