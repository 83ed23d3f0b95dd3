/*
 * Progress bar for one entity's timer, published as a static instance so SpeedUpClick can reach
 * it. init binds an entity and plays the show tween. Update then reads the remaining time, percent
 * and boost price each frame. The bar closes itself at 100 percent, which also clears the target
 * and stops updates.
 */
using UnityEngine;

public class TimerBar : UnityEngine.MonoBehaviour
{
    public UISprite Fill;
    public float FillMaxWitdh;
    public float FillMinWidth;

    public UILabel nameLabel;
    public UILabel timeLabel;
    public UILabel costLabel;
    public UISprite rubyIcon;

    private Transform mFillTrans;
    private float mProgress = 0;
    private float FillWidth = 0;

    public static TimerBar instance;

    EntityBase myTarget = null;

    public float progress
    {
        get
        {
            return mProgress;
        }
        set
        {
            mProgress = value;
            if (mProgress <= 0)
                mFillTrans.gameObject.SetActive(false);
            else
                mFillTrans.gameObject.SetActive(true);
            // Width runs from min to max over 0 to 100 percent: with min 10 and max 110, 50
            // percent gives 50*0.01*100+10 = 60. Height stays at 64.
            mFillTrans.localScale = new Vector3(mProgress * 0.01f * FillWidth + FillMinWidth, 64, 1);
        }
    }

    private void Awake()
    {
        mFillTrans = Fill.transform;
        FillWidth = FillMaxWitdh - FillMinWidth;
        // Needs mFillTrans, so Fill must be assigned before Awake.
        progress = 0;
        instance = this;
    }

    public void init(EntityBase pEntity)
    {
        myTarget = pEntity;
        // A fruit state takes its label from the entity's name; other states use the state name.
        if (myTarget.currentState.name == "fruit")
            nameLabel.text = Language.GetValue(myTarget.name);
        else
            nameLabel.text = Language.GetValue(myTarget.currentState.name);
        ShowHideTweener show = GetComponent<ShowHideTweener>();
        if (show)
            show.Show();
    }

    public void close()
    {
        OnHide();
    }

    public void Update()
    {
        if (myTarget != null)
        {
            timeLabel.text = myTarget.timeToReady();
            progress = myTarget.percent;
            string price = myTarget.boostPrice().ToString();
            // A price of 0 shows the localised FREE text and hides the ruby icon.
            if (price == "0")
            {
                costLabel.text = Language.GetValue("FREE");
                if (rubyIcon.gameObject.activeSelf)
                    rubyIcon.gameObject.SetActive(false);
            }
            else
            {
                // Pads to at least four characters, for example "25" becomes "25" followed by two
                // spaces.
                while (price.Length < 4)
                    price += " ";
                costLabel.text = price;
                if (!rubyIcon.gameObject.activeSelf)
                    rubyIcon.gameObject.SetActive(true);
            }
            if (progress >= 100)
            {
                // Asks the entity to open its menu when its state changes, then closes the bar.
                myTarget.openMenuOnStateChange = true;
                close();
            }
        }
    }

    void OnEnable()
    {
        Traning.changeState(EnableAction.ENTITY_TIMER_SHOW);
    }

    void OnHide()
    {
        NGUITools.SetActive(gameObject, false);
        myTarget = null;
    }

    /// <summary>
    /// Boosts the bound entity, if any, and closes the bar either way.
    /// </summary>
    public void doBoost()
    {
        if (myTarget)
            myTarget.boost();
        close();
    }
}
