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
			ShowHideTweener sht = GetComponent<ShowHideTweener>();
			if (value)
			{
				// Each showing gives one reward.
				canGet = true;
				Control.Disable();
				gameObject.SetActive(true);
				if (sht)
					sht.Show();
			}
			else if (sht)
				sht.Hide();
			else
				OnHide();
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
