// Stand-in for the Unity engine: the engine's enums the game names (values as the engine numbers them).
namespace UnityEngine
{
	public enum Space
	{
		Self = 1
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum ScaleMode
	{
		ScaleToFit = 2
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public enum KeyCode
	{
		Escape = 27
	}
}
