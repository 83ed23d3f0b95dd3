/*
 * Runs a single modal message window. init stores localisation keys and an optional camera target.
 * Showing the window closes other interfaces, disables Control and localises the labels. Hiding it
 * moves the camera to the target and re-enables Control.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel message;
    public UILabel buttonName;
    public static MessageWindow instance;

    private string nameKey;
    private string msgKey;
    private string btnKey;
    private GameObject target = null;

    void Awake() {
        instance = this;
    }
    public void init(string windowNameKey, string messageKey, string buttonKey = "CLOSE", GameObject moveTo = null) {
        nameKey = windowNameKey;
        msgKey = messageKey;
        btnKey = buttonKey;
        target = moveTo;
    }
    public void Prepare()
    {
        nameLabel.text = Language.GetValue(nameKey);
        message.text = Language.GetValue(msgKey); 
        buttonName.text = Language.GetValue(btnKey);
   }	
   void OnShow()
   {
   }   
   void OnHide()
   {
       // The target stays set after hiding, until the next init call replaces it.
       if (target != null) {
           IsoCameraMove.SetTarget(target, true);
       }

        gameObject.SetActive(false);

        Control.Enable();

   }    
   public bool visible
   {
      get { return gameObject.activeSelf; }
      set
      { 
         ShowHideTweener tweener = GetComponent<ShowHideTweener>();
         // When a ShowHideTweener is attached, the tweener drives the transition; OnShow and
         // OnHide run directly only when there is no tweener.
         if (value)
         {
             Control.instance.closeAllInterfaces();

             Control.Disable();
             Prepare();
             gameObject.SetActive(true);
             if (tweener) tweener.Show();
             else OnShow();
         }
         else
         {
             if (tweener) tweener.Hide();
             else OnHide();
         }
      }

   }  

}
