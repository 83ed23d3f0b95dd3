/*
 * A task slot that counts its time down each frame into timeLabel, clears the label at zero, and
 * hides speedUpButton once under a second is left; setSprite swaps the image on any child named
 * Sprite.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour
{
	public float time;
	public UILabel timeLabel;
	public UILabel x;
	public UILabel count;
	public GameObject speedUpButton;
	
	void Update()
	{
		// Without a timeLabel the countdown does not run at all and time keeps its value.
		if(timeLabel != null)
		{
			if(time > 0)
			{
				time -= Time.deltaTime;
				timeLabel.text = Clocks.secToStr( time );
				// For example, at 0.8 s left the button is hidden while the label keeps counting.
				if(time < 1)
				{
					HideButton();
				}
			}
			else
			{
				timeLabel.text = string.Empty;
			}
		}
	}
	public void ShowButton()
	{
		// Showing needs remaining time; otherwise it falls back to hiding.
		if(speedUpButton != null && time > 0)
		{
			speedUpButton.SetActive(true);
		}
		else
		{
			HideButton();
		}
	}
	public void HideButton()
	{
		if(speedUpButton != null)
		{
			speedUpButton.SetActive(false);
		}
	}
	public void setSprite(string pName)
	{
		// Passing true includes inactive children, so a Sprite hidden by an earlier empty name can
		// be shown again.
		UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
		foreach(UISprite sprite in sprites)
		{
			if(sprite.name == "Sprite")
			{
				sprite.spriteName = pName;
				sprite.MakePixelPerfect();
				// An empty name deactivates the sprite instead of leaving a blank one visible.
				if(pName == string.Empty)
				{
					NGUITools.SetActive(sprite.gameObject,false);
				}
				else
				{
					NGUITools.SetActive(sprite.gameObject,true);
				}
			}
		}
	}
}
