/*
 * Casino pay-table window kept as a static instance. It hides itself in Awake and can be shown
 * directly, toggled or faded with its TweenAlpha.
 */
using UnityEngine;

public class CasinoPlayTable : MonoBehaviour 
{

	public UILabel windowName;
	public static CasinoPlayTable instance;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public bool SetVisible
	{
		get 
		{
			return instance.gameObject.activeSelf; 
		}
		set
		{ 
			windowName.text = Language.GetValue("PLAY_TABLE", string.Empty, string.Empty);
			gameObject.SetActive(value); 
		}
	}

	public void SwitchGameObject()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
	public void TweenAnim()
	{
		// Plays the fade in reverse when active and forward when inactive; activation itself is
		// not changed here.
		if (gameObject.activeSelf)
			GetComponent<TweenAlpha>().Play(false);
		else
			GetComponent<TweenAlpha>().Play(true);
	}
}
