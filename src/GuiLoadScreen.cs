/*
 * Draws a full-screen loading background, image and logo with `OnGUI`; `Display` toggles
 * `enabled`, which stops the drawing. `Awake` must have set `instance` first.
 */
using UnityEngine;

public class GuiLoadScreen : MonoBehaviour
{
	public Texture2D background;
	public Texture2D loadScreen;
	public Texture2D logo;
	public Rect logoRect;

	public GUIStyle statusStyle;

	public static GuiLoadScreen instance;

	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
	}

	public static void Display(bool display = true)
	{
		instance.enabled = display;
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadScreen, ScaleMode.ScaleToFit);
		// The logo is centred horizontally: on an 800-wide screen a 200-wide logo starts at x =
		// 300.
		GUI.DrawTexture(new Rect(Screen.width / 2 - logoRect.width / 2, logoRect.y, logoRect.width, logoRect.height), logo, ScaleMode.ScaleToFit);
	}

    

	public void SetStatus(string newStatus)
	{
		
	}
}
