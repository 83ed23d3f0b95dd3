/*
 * On press-down, sets the shared static flag Control.GUIClick; release does nothing.
 */
using UnityEngine;

public class ButtonFriends : MonoBehaviour
{	
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
		}
	}
}
