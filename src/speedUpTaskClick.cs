/*
 * Boosts the open task menu when pressed, if training allows boosting.
 */
using UnityEngine;

public class speedUpTaskClick : MonoBehaviour {
	void OnPress(bool isPressed)
	{
		if(isPressed && Traning.isEnabled(EnableAction.ENTITY_BOOST, string.Empty))
			TaskMenu.instance.doBoost();
	}
}
