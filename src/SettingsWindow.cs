using UnityEngine;

/// <summary>
/// Settings: the sound and music switches (a mark shows each one that is off), beside the language
/// list and the social login button, which work by themselves.
/// </summary>
public class SettingsWindow : MonoBehaviour
{
	public ButtonClick soundButton;
	public ButtonClick musicButton;
	public GameObject soundOff;
	public GameObject musicOff;

	void Awake()
	{
		soundButton.clickAction = switchSound;
		musicButton.clickAction = switchMusic;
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
				refresh();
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

	void refresh()
	{
		soundOff.SetActive(!SoundControl.instance.enableSounds);
		musicOff.SetActive(!SoundControl.enableMusic);
	}

	void switchSound()
	{
		SoundControl.instance.enableSounds = !SoundControl.instance.enableSounds;
		refresh();
	}

	void switchMusic()
	{
		SoundControl.enableMusic = !SoundControl.enableMusic;
		refresh();
	}
}
