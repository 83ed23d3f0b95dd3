/*
 * Draws the player's name, level and experience bar with immediate-mode `OnGUI`. The bar width is
 * recalculated only when `Player.ExperienceChangeEvent` fires, so until then it keeps its
 * inspector width.
 */
using UnityEngine;

public class GuiExperience : MonoBehaviour
{
	public Rect backgroundRect;
	public Texture2D backgroundTexture;

	public Rect playerNameRect;
	public GUIStyle playerNameStyle;

	public Rect playerLevelRect;
	public GUIStyle playerLevelStyle;

	public Rect playerExperienceRect;
	public GUIStyle playerExperienceStyle;
	private float playerExperienceWidth;

	public bool display = true;

	public static GuiExperience instance;

	void Awake()
	{
		instance = this;
		playerExperienceWidth = playerExperienceRect.width;
        Player.ExperienceChangeEvent += new PlayerHandler(OnExperienceChange);
	}

	void OnResize()
	{
	}

	void OnGUI()
	{
		if (!display)
		{
			return;
		}
		
		GUI.DrawTexture(backgroundRect, backgroundTexture);
		
		GUI.Label(playerNameRect, "FarmTown", playerNameStyle);
		GUI.Label(playerExperienceRect, string.Empty, playerExperienceStyle);
		GUI.Label(playerLevelRect, Player.instance.level.ToString(), playerLevelStyle);
	}
	
	void OnExperienceChange()
	{
		
		// Progress scales the original width: at 200 wide and 0.5 progress the bar becomes 100.
		// Any result below 10 is raised to 10 so the bar stays visible.
		playerExperienceRect.width = playerExperienceWidth * PlayerExperience.GetProgress(Player.instance.experience);
	
		if (playerExperienceRect.width < 10.0f)
		{
			playerExperienceRect.width = 10.0f;
		}
	}
}
