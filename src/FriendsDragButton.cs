using UnityEngine;

/// <summary>
/// The friends tab: tapping toggles the friends panel, dragging slides it. Works like the shop's tab
/// (DragButton); closing from code is always allowed, also in tutorial steps that lock the tab.
/// </summary>
public class FriendsDragButton : MonoBehaviour
{
	private Transform mParent;
	private Collider mCol;
	private bool dragEnable = false;
	private bool isDragging = false;
	private bool pressed = false;
	// The parent's x at load is the closed position; x = 0 is fully open.
	private float panelWidth = 0;

	void Awake()
	{
		mCol = collider;
		mParent = transform.parent;
		panelWidth = mParent.localPosition.x;
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (!Traning.isEnabled(EnableAction.FRIENDS_OPEN))
				return;
			pressed = true;
			dragEnable = true;
			Control.GUIClick = true;
			isDragging = false;
			// Stays off until the slide ends, so presses during the slide are ignored.
			mCol.enabled = false;
			if (!GUID.instance.friendsMenu.visible)
				GUID.instance.friendsMenu.visible = true;
		}
		else if (pressed)
		{
			// Opening the panel may move the tutorial on to a step that locks the tab, so the
			// release follows the press without asking again.
			pressed = false;
			Drop();
		}
	}

	public void doClosePanel()
	{
		TweenPosition.Begin(mParent.gameObject, (panelWidth - mParent.localPosition.x) * 0.0005f + 0.1f, new Vector3(panelWidth, mParent.localPosition.y, 0f)).onFinished = delegate(UITweener tween)
		{
			GUID.instance.friendsMenu.visible = false;
			mCol.enabled = true;
		};
	}

	void OpenPanel()
	{
		TweenPosition.Begin(mParent.gameObject, mParent.localPosition.x * 0.0005f + 0.1f, new Vector3(0f, mParent.localPosition.y, 0f)).onFinished = delegate(UITweener tween)
		{
			mCol.enabled = true;
		};
	}

	void OnDrag(Vector2 delta)
	{
		// Right and middle mouse buttons (-2, -3) do not drag.
		if (UICamera.currentTouchID > -2)
		{
			isDragging = true;
			if (pressed && dragEnable)
			{
				// Horizontal only, scaled from screen pixels to UI units.
				mParent.localPosition += new Vector3(delta.x, 0f, 0f) * UIRoot.list[0].pixelSizeAdjustment;
				// Hitting either end stops dragging until the next press.
				if (mParent.localPosition.x < 0f)
				{
					mParent.localPosition = new Vector3(0f, mParent.localPosition.y, 0f);
					dragEnable = false;
				}
				else if (mParent.localPosition.x > panelWidth)
				{
					mParent.localPosition = new Vector3(panelWidth, mParent.localPosition.y, 0f);
					dragEnable = false;
				}
			}
		}
	}

	void Drop()
	{
		// A tap toggles the panel; a drag snaps to the nearer end.
		bool closedSide = mParent.localPosition.x > panelWidth / 2f;
		if (closedSide != isDragging)
			OpenPanel();
		else
			doClosePanel();
	}
}
