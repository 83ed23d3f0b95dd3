/*
 * Shared message window for territory purchases. init shows a terrain's coin price and arms the
 * button to buy it. The other setters show failure or info text with a Close button and disarm it.
 * ActInfo, Relock and link are set by whichever setter ran last, and they decide what DoIt does
 * and whether hiding refocuses the camera.
 */
using UnityEngine;

public class TerrainBuyWindow : MonoBehaviour {
	private closedTerrain myTerrain;
	public UILabel text;
	public UILabel label;
	public UILabel buttonLabel;
	public UILabel price;
    public GameObject icon;

    /// <summary>
    /// True only after init, and in that case DoIt buys myTerrain.
    /// </summary>
    private bool ActInfo = false;
    /// <summary>
    /// Set only by NETerrs; it makes OnHide move the camera to TheMap.actualTab.
    /// </summary>
    private bool Relock = false;
    /// <summary>
    /// Non-empty only through MSG; DoIt then opens the link and quits the application.
    /// </summary>
    private string link = string.Empty;
	
	public void init(closedTerrain pTerr)
	{
		myTerrain = pTerr;
        price.gameObject.SetActive(true);
        icon.SetActive(true);
		// Only the first coin entry is shown; if there is none, price keeps its previous text.
		foreach(var cost in myTerrain.price)
		{
			if(cost.typeName == "coin")
			{
				price.text = cost.count.ToString();
				break;
			}
		}
		// The text key is per terrain; for example, terrain 3 reads EXPAND_TERRITORY_TEXT_3.
		text.text = Language.GetValue("EXPAND_TERRITORY_TEXT_" + myTerrain.terrainNumber, string.Empty, string.Empty);
		label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
		buttonLabel.text = Language.GetValue("EXPAND_TERRITORY_ACT", string.Empty, string.Empty);
        ActInfo = true;
        Relock = false;
	}
	
    /// <summary>
    /// Shows level-failure text with level as its parameter, and the button only closes.
    /// </summary>
    public void NELevel(int level)
    {
        label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
        text.text = Language.GetValue("EXPAND_TERRITORY_FAIL", level.ToString(), string.Empty);
        buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
        price.gameObject.SetActive(false);
        icon.SetActive(false);
        ActInfo = false;
        Relock = false;
        link = string.Empty;
    }
    
    public void QuartLev(int pLevel)
    {
        // Delegates to DisabledYeld with a formatted EXPAND_CITY_FAIL text.
        DisabledYeld("EXPAND_CITY", Language.GetValue("EXPAND_CITY_FAIL", pLevel.ToString(), string.Empty));
    }
    
    public void BuildLev(int pLevel)
    {
        label.text = Language.GetValue("WHARF_NAME", string.Empty, string.Empty);
        text.text = Language.GetValue("BULDING_LVL_FAIL", pLevel.ToString(), string.Empty);
        buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
        price.gameObject.SetActive(false);
        icon.SetActive(false);
        ActInfo = false;
        Relock = false;
        link = string.Empty;
    }
    
    /// <summary>
    /// Generic disabled state: the title comes from a key and the body is used as given.
    /// </summary>
    public void DisabledYeld(string pName, string pText)
    {
        label.text = Language.GetValue(pName, string.Empty, string.Empty);
        text.text = pText;
        buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
        price.gameObject.SetActive(false);
        icon.SetActive(false);
        ActInfo = false;
        Relock = false;
        link = string.Empty;
    }

    public void NETerrs()
    {
        label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
        text.text = Language.GetValue("EXPAND_TERRITORY_ELDERS", string.Empty, string.Empty);
        buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
        price.gameObject.SetActive(false);
        icon.SetActive(false);
        ActInfo = false;
        Relock = true;
        link = string.Empty;
    }

    /// <summary>
    /// The button shows goButtonText only when both it and pLink are non-empty; otherwise it shows
    /// Close, although DoIt still follows a non-empty link.
    /// </summary>
    public void MSG(string pTitle, string pText, string goButtonText = "", string pLink = "")
    {
        label.text = pTitle;
        text.text = pText;
        price.gameObject.SetActive(false);
        icon.SetActive(false);
        ActInfo = false;
        Relock = false;
        link = pLink;
        if (pLink != string.Empty && goButtonText != string.Empty)
            buttonLabel.text = goButtonText;
        else
            buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
    }
	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener animater = GetComponent<ShowHideTweener>();
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				
				if (animater)
				{
					animater.Show();
				}
			}
			else
			{
				if (animater)
				{
					animater.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
	
	/// <summary>
	/// With ActInfo false and no link, DoIt does nothing.
	/// </summary>
	public void DoIt()
	{
        if (ActInfo)
        {
            myTerrain.buy();
        }
        else if (link != string.Empty)
        {
            Application.OpenURL(link);
            Application.Quit();
        }
	}
    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
        // The camera moves only after NETerrs set Relock and a map tab exists.
        if (Relock && TheMap.actualTab != null)
            IsoCameraMove.SetTarget(TheMap.actualTab, false, false);

    }
}
