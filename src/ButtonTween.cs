/*
 * Makes a button act as a tab in a group of sibling tabs. Pressing it raises its background,
 * shifts it 23 units left and broadcasts DisableButton under the parent. Releasing it marks it
 * active and plays a bounce scale tween. DisableButton reverses the depth and the shift on
 * whichever sibling was active, so only one tab stays raised.
 */
using UnityEngine;

/// <summary>
/// Tab-style button. When pressed it shifts aside, raises its background and plays a bounce scale tween; other tabs under the same parent are reset.
/// </summary>

public class ButtonTween : MonoBehaviour
{
	/// <summary>
	/// Object that should be moved when pressed, if set.
	/// </summary>

	public Transform tweenTarget;
    /// <summary>
    /// Highlight background sprite
    /// </summary>
    public UISlicedSprite backgroundSprite;
	
	/// <summary>
	/// Scale of tweenTarget taken at Init; OnDisable writes it back through the TweenScale so a
	/// cut-off tween does not leave a partial scale.
	/// </summary>
	Vector3 mScale;
	
	/// <summary>
	/// Init runs lazily from OnPress or DisableButton, because either can arrive first.
	/// </summary>
	bool mInitDone = false;
	
	bool mStarted = false;
	bool mHighlighted = false;
	bool mActiveTab = false;

	void Start () { mStarted = true; }

	void OnEnable() 
	{
		if (mStarted && mHighlighted)
			OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnDisable()
	{
		if (tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();

			if (ts != null)
			{
				ts.scale = mScale;
				ts.enabled = false;
			}
		}
	}
	
	void Init()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = transform;
        // The default lookup needs a child named "Background"; without one, GetComponent is called
        // on null and throws.
        if (backgroundSprite == null) backgroundSprite = transform.FindChild("Background").GetComponent<UISlicedSprite>();
		mScale = tweenTarget.localScale;
	}
	
	public void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (!mInitDone) Init();

			// Presses on the tab that is already active are ignored, so it cannot shift twice.
			if(!mActiveTab)
			{
                if (isPressed)
                {
                    backgroundSprite.depth = 1;
                    tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x - 23, tweenTarget.localPosition.y, tweenTarget.localPosition.z);
                    // The broadcast also reaches this tab, but its mActiveTab is still false, so
                    // only the previously active sibling resets.
                    transform.parent.BroadcastMessage("DisableButton");
                }
				else if (!isPressed)
				{
					mActiveTab = true;
					
					TweenScale.Begin(gameObject, .7f, transform.localScale).from = new Vector3(transform.localScale.x - 100f, transform.localScale.y - 100f, transform.localScale.z);
					TweenScale ts = TweenScale.Begin(gameObject, .7f, transform.localScale);
					
					// The scale tween grows from zero height to the current scale with a bounce.
					ts.from = new Vector3(transform.localScale.x - 0.7f, 0, transform.localScale.z);
					ts.method = UITweener.Method.BounceIn;
				}
			}
		}
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
		}
	}
	
	void DisableButton() 
	{ 
		if (!mInitDone) Init(); 
	
		if(mActiveTab) 
		{
			mActiveTab = false;
            backgroundSprite.depth = -1;
            // The +23 undoes the -23 shift from OnPress.
            transform.localPosition = new Vector3(transform.localPosition.x + 23, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
