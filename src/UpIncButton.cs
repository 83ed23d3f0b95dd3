/*
 * On press, this hides the store window and tries to upgrade storage. Success reopens the store,
 * and failure reports the missing storage materials.
 */
using UnityEngine;

public class UpIncButton : MonoBehaviour {
	void OnPress(bool isPressed)
	{
		if (isPressed)
        {
            GUID.instance.HideStoreInc();
			
			var storage = EntityStorage.instance;
			if(!storage.upGrade())
			{
				GUID.instance.notEnought(EntityTypes.STORAGE);
			}
			else
				GUID.instance.ShowStore(true);
        }
	}
}
