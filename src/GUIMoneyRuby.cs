/*
 * Keeps the coin and ruby labels in step with the player's items: it subscribes to
 * `PlayerItems.ItemsUpdatedEvent` in `Start`, unsubscribes in `OnDestroy`, and fires the "add"
 * animation whenever the coin count rises.
 */
using UnityEngine;

public class GUIMoneyRuby : MonoBehaviour
{
	public UILabel moneyLabel;
	public UILabel RubyLabel;
	
	private Animator anim;
	
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();
		// subscribe to events
		PlayerItems.ItemsUpdatedEvent += onItemsUpdate;
		// init status
		onItemsUpdate();
	}

	void OnDestroy ()
	{
		PlayerItems.ItemsUpdatedEvent -= onItemsUpdate;
	}

    void OnEnable()
    {
        // Hides itself whenever it is enabled during training.
        if (Traning.Active)
            gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Starts at 0, so the first update with any coins plays the animation.
	/// </summary>
	int exMoney;
	void onItemsUpdate()
	{
		int curCoin = PlayerItems.itemCount("coin");
		if (exMoney < curCoin)
		{
			playAnimation();
		}
		exMoney = curCoin;
		
		moneyLabel.text = curCoin.ToString();
		RubyLabel.text = PlayerItems.itemCount("ruby").ToString();
	}
	
	public void playAnimation()
	{
		if (anim != null)
		{
			anim.SetTrigger("add");
		}
	}
}
