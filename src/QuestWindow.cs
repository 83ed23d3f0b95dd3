/*
 * Fills and shows the dialog a mob or tourist opens when it asks the player for an item. init
 * reads the entity's current state: its first required item, the owned count and its first drop as
 * the reward. A tourist gets a countdown bar fed by EntityWharf in Update and no reject button;
 * other entities get the reject button and no bar. The visible setter shows or hides the window
 * through a ShowHideTweener when one is attached. The progress property maps a percentage onto the
 * bar's width.
 */
using UnityEngine;
using System;

public class QuestWindow : MonoBehaviour {
    [NonSerialized]
    public EntityBase es;

    public UISprite good; 
    public UISprite face;
    public UILabel dialogText;
    public UILabel dialogName;
    public UILabel reqCount;
    public UILabel count;
    public UILabel reward;
    public UILabel butSell;
    public UILabel butWait;
    public UILabel butRej;

    public UISprite done;
    public UISprite fill;
    public float fillMaxWitdh; //на сколько развернется бар при 100%-м заполнении
    public float fillMinWidth; //на сколько бар свернет при 0%-м 

    private Transform mFillTrans;
    private float mProgress;
    private float fillWidth;

    public UILabel timeLabel;
    public UILabel timeName;

    public static QuestWindow instance;

    private void Awake(){
        mFillTrans = fill.transform;
        // The bar's width range, fixed in Awake, so later changes to the two widths have no
        // effect.
        fillWidth = fillMaxWitdh - fillMinWidth;
        // Setting progress here needs fill already assigned, because the setter uses mFillTrans.
        progress = 0f;
    }

    public void init(EntityBase pEntityState) {
        es = pEntityState;
        if (es.currentState.requiredItems.Length > 0) {
            if (es.GetType() == typeof(EntityTourist)){
                // Tourists have a time limit, so the bar is shown and the reject button hidden.
                fill.gameObject.transform.parent.gameObject.SetActive(true);
                butRej.transform.parent.gameObject.SetActive(false);
                timeName.text = Language.GetValue("TIME_TO_ESCAPE");
            } else {
                fill.gameObject.transform.parent.gameObject.SetActive(false);
                butRej.transform.parent.gameObject.SetActive(true);
                butRej.text = Language.GetValue("MOB_NOPE");
            }
            ItemPrice required = es.currentState.requiredItems[0];
            int owned = PlayerItems.itemCount(required.typeName);
            dialogText.text = Language.GetValue("DIALOG_" + es.name);
            dialogName.text = Language.GetValue("NAME_" + es.name);
            butSell.text = Language.GetValue("MOB_OK");
            butWait.text = Language.GetValue("MOB_WAIT");

            face.spriteName = es.name;
            face.MakePixelPerfect();
            // Enlarges the face by 1.4 after MakePixelPerfect has set its native size.
            face.transform.localScale = new Vector3(face.transform.localScale.x * 1.4f, face.transform.localScale.y * 1.4f, 1f);
            reqCount.text = required.count.ToString() + " /";
            count.text = owned.ToString();
            // The count turns orange-red when the player owns fewer than required.
            count.color = required.count <= owned ? Color.white : new Color(1.0f, 0.2f, 0.0f, 1f);
            good.spriteName = required.typeName;
            good.MakePixelPerfect();
        }  else {
            Debug.Log("Have no drop!");
        }
        if (es.currentState.dropItems.Length > 0) {
            reward.text = es.currentState.dropItems[0].maxCount.ToString();
        }  
    }

    public void CancelQuest(){
        if (es){
            // Moves the entity on to its next state; used by the cancel button before the window
            // hides.
            es.NextState();
        }
    }

    public bool visible {
        get {
            return true;
        }
        set {
            ShowHideTweener tweener = GetComponent<ShowHideTweener>();
            if (tweener) {
                // Stops a running show or hide so the new one starts from here.
                tweener.StopAllCoroutines();
            }
            if (value) {
                NGUITools.SetActive(gameObject, true);
                if (tweener) {
                    tweener.Show();
                }
            } else {
                if (tweener) {
                    tweener.Hide();
                } else {
                    // With no tweener, hiding deactivates the window and turns controls back on at
                    // once.
                    OnHide();
                }
            }
        }
    }

    private void OnShow(){
        Traning.changeState(EnableAction.MOB_QUEST_OPEN, null);
    }

    private void OnHide() {
        NGUITools.SetActive(gameObject, false);
        Control.Enable();
    }
    
    private void Update() {
        // Only while the tourist timer is showing does it follow the wharf's remaining time and
        // percent.
        if (fill.gameObject.transform.parent.gameObject.activeSelf){
            timeLabel.text = EntityWharf.instance.timeToReady();
            progress = EntityWharf.instance.percent;
        }

    }  
    
    public float progress {
        get {
            return mProgress;
        }
        set {
            mProgress = value;
            if (mProgress <= 0) {
                mFillTrans.gameObject.SetActive(false);
            } else {
                mFillTrans.gameObject.SetActive(true);
            }
            // Maps 0–100 onto the bar: min 10, max 210 and 50 give 0.5 * 200 + 10 = 110; height
            // stays 64.
            mFillTrans.localScale = new Vector3(mProgress * 0.01f * fillWidth + fillMinWidth, 64f, 1f);
        }
    }
}
