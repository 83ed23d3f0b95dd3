// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; the calls only have to be accepted.
namespace UnityEngine
{
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	// How a GUI label looks; only held by the inspector fields of the game's GUI scripts.
	public class GUIStyle
	{
	}

	public static class GUIUtility
	{
		// The id of the GUI control that holds the mouse; 0 while none does (nothing here ever does).
		public static int hotControl { get; set; }
	}
}
