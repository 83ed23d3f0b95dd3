using UnityEngine;

/// <summary>
/// The wharf: the time until the ship comes (or leaves) with its progress, and while it is away the
/// speed-up that brings it at once for rubies.
/// </summary>
public class WharfWindow : MonoBehaviour
{
	public static WharfWindow instance;

	public UILabel timeLabel;
	public UIFilledSprite progress;
	public GameObject speedUpButton;
	public UILabel costLabel;
	public ButtonClick closeButton;

	void Awake()
	{
		instance = this;
		closeButton.clickAction = Close;
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				Update();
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

	void Close()
	{
		visible = false;
	}

	void Update()
	{
		EntityWharf wharf = EntityWharf.instance;
		if (wharf == null)
			return;
		timeLabel.text = wharf.timeToReady();
		progress.fillAmount = Mathf.Clamp01(wharf.percent * 0.01f);
		speedUpButton.SetActive(!wharf.isTask);
		int price = wharf.boostPrice();
		costLabel.text = price == 0 ? Language.GetValue("FREE") : price.ToString();
	}

	/// <summary>
	/// Brings the ship now. The rubies are checked first, because the wharf moves the arrival even
	/// when it cannot take them.
	/// </summary>
	public void doBoost()
	{
		EntityWharf wharf = EntityWharf.instance;
		if (wharf == null || wharf.isTask)
			return;
		int price = wharf.boostPrice();
		int have = PlayerItems.itemCount(PlayerItems.rubyName);
		visible = false;
		if (have < price)
			GUID.instance.StartCoroutine(GUID.instance.notEnoughtDelay(PlayerItems.rubyName, price - have, "Speed-up"));
		else
			wharf.boost();
	}
}
