/*
 * One quest row: Init sets its label from Language by FBType and switches between a pressable
 * reward state and a done state, and pressing it reports FBType to Friends.
 */
using UnityEngine;

public class FBQuestItem : MonoBehaviour
{
	public int FBType;
	
	public UILabel buttonText;
	public UILabel rewardText;
	public UISprite doneFlag;
	
	public void Init() {
		buttonText.text = Language.GetValue("FB_QUEST_" + FBType.ToString(), string.Empty, string.Empty);
		// A row stays pending until Friends.questStage reaches FBType; with stage 2, types 1 and 2
		// show done and type 3 shows the reward.
		if (Friends.questStage < FBType)
		{
			rewardText.text = Language.GetValue("FB_REWARD", string.Empty, string.Empty);
			rewardText.gameObject.SetActive(true);
			doneFlag.gameObject.SetActive(false);
			this.collider.enabled = true;
		}
		else
		{
			this.collider.enabled = false;
			doneFlag.gameObject.SetActive(true);
			rewardText.gameObject.SetActive(false);
		}
	}	
	
	void OnPress(bool pressed) {
		if (pressed)
		{
			Control.GUIClick = true;
			Friends.instance.FBButtonPressed(FBType);
		}
	}
}
