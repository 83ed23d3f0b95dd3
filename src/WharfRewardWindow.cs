using UnityEngine;

/// <summary>
/// Shown when every tourist of the ship is served; its button gives the wharf's reward once.
/// </summary>
public class WharfRewardWindow : MonoBehaviour
{
	public ButtonClick claimButton;

	private bool canGet;

	void Awake()
	{
		claimButton.clickAction = Claim;
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value)
			{
				// Each showing gives one reward.
				canGet = true;
				Control.Disable();
				gameObject.SetActive(true);
				ShowHide.show(gameObject);
			}
			else
				ShowHide.hide(gameObject, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}

	void Claim()
	{
		if (canGet)
		{
			canGet = false;
			EntityWharf.instance.GetReward();
		}
		visible = false;
	}
}
