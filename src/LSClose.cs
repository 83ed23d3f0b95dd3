/*
 * On click, confirms the last-seed prompt or closes it, then closes all interfaces.
 */
using UnityEngine;

public class LSClose : MonoBehaviour
{
	public bool OkCancel = false;

	private void OnClick()
	{
		if (OkCancel)
			LastSeed.onConfirm();
		else
			GUID.instance.closeLastSeed();

		Control.instance.closeAllInterfaces();
	}
}
