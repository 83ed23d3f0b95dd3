using UnityEngine;

/// <summary>
/// A button that runs whatever action its window gave it when tapped.
/// </summary>
public class ButtonClick : MonoBehaviour
{
	public System.Action clickAction;

	void OnPress(bool isPressed)
	{
		// Marks the press as a GUI click so it is not also taken as a tap on the map.
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		if (clickAction != null)
			clickAction();
	}
}
