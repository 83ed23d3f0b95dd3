/*
 * On press-down, sets WrapperBase.firstLogin before calling reLogin, then calls
 * ShowSettingsWindow(false).
 */
using UnityEngine;

public class FBButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			WrapperBase.firstLogin = true;
			WrapperBase.instance.reLogin();
			GUID.instance.ShowSettingsWindow(false);
		}
	}
}
