// Stand-in for the Unity engine's UI module (UnityEngine.UI): the Image component, which keeps its fill.

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1f;

		// 0..1; values outside are clamped.
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
