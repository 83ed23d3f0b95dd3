/*
 * On press down, not release, opens the bank on the ruby or coin tab chosen by RubyCoin.
 */
using UnityEngine;

public class BankOpener : MonoBehaviour {

    public bool RubyCoin = true; 

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Control.GUIClick = true;
            GUID.instance.ShowBank(RubyCoin ? "ruby" : "coin", gameObject.GetComponent<StoreButtonTween>() == null, "Bank Button");
        }
    }
}
