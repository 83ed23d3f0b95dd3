/*
 * On press-down, sets Control.GUIClick and asks Friends.instance to hide the quest window.
 */
using UnityEngine;

public class FBQuestClose : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			Friends.instance.hideQuestWindow();
		}
	}
}
