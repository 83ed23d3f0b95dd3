/*
 * On press-down, sets Control.GUIClick and asks Friends.instance to show the quest window.
 */
using UnityEngine;

public class FBQuestButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			Friends.instance.showQuestWindow();
		}
	}	
}
