/*
 * On Awake, this button picks its icon by whether an account exists. On click, it forwards to its
 * SocialItem if one is set. With none set, and when Traning allows it, it logs in, opens friend
 * invites when online, or shows a not-connected message.
 */
using UnityEngine;

public class SendToSoc : MonoBehaviour {
	public SocialItem soc = null;
    public GameObject BG;
    public UISprite FG;

    public void Awake()
    {
        // If either visual is missing, the icon setup is skipped entirely.
        if(BG == null || FG == null)
            return;            
        if (WrapperBase.myAcc == null)
        {
            BG.SetActive(false);
            FG.spriteName = "facebook_ico";
            FG.MakePixelPerfect();
            FG.transform.localScale *= 2;
        }
        else
        {
            BG.SetActive(true);
            FG.spriteName = "plus";
            // The plus sprite gets a fixed scale of 31 by 35, which the next line doubles.
            FG.transform.localScale = new Vector3(31, 35, 1);
            FG.transform.localScale *= 2;
        }
    }
	
	void OnClick()
	{
		if(soc == null)
		{
            if (Traning.isEnabled(EnableAction.FRIEND_SEND_GIFT, string.Empty))
            {
                if (WrapperBase.myAcc == null)
                    WrapperBase.instance.login();
                else if (Onliner.isOnline)
                    GUID.instance.ShowInviteFriends();
                else
                    GUID.instance.message(Language.GetValue("INTERNET", string.Empty, string.Empty), Language.GetValue("NOT_CONNECTED", string.Empty, string.Empty), string.Empty, string.Empty);
            }
        }
		else
			soc.OnClick();
        // The collider is re-enabled after every click, whichever branch ran.
        if (this.collider)
            this.collider.enabled = true;
	}
}
