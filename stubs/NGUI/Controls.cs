// Stand-in for the NGUI UI library (2.x-era API): the checkbox and the popup list. A click on them
// changes their value, which they report to their handlers.
using System.Collections.Generic;
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>
	/// Shown while checked (its alpha is 1, else 0).
	/// </summary>
	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked;
	bool mStarted = false;

	/// <summary>
	/// Before the checkbox has started, setting it sets the state it starts with.
	/// </summary>
	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { Set(value); }
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// A choice among `items`. A click on it picks the next item (where a real list would open for the
/// player to pick one).
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	/// <summary>
	/// Shows the selection.
	/// </summary>
	public UILabel textLabel;
	public OnSelectionChange onSelectionChange;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (textLabel != null) textLabel.text = mSelection;
			if (onSelectionChange != null) onSelectionChange(mSelection);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		int i = items.IndexOf(mSelection);
		selection = items[(i + 1) % items.Count];
	}
}
