// Stand-in for the Unity engine: animation. Nothing moves.

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	// A clip playing on an Animator layer.
	public struct AnimationInfo
	{
		public AnimationClip clip { get; set; }
	}

	// The legacy animation component. No clip is ever added to one here, so none plays.
	public class Animation : Behaviour
	{
		// False: there is no clip of that name.
		public bool Play(string animation)
		{
			return false;
		}

		public void CrossFade(string animation)
		{
		}
	}

	// The state-machine animation component. No controller runs here, so no clip is ever current and
	// triggers have nothing to fire.
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}

		public void ResetTrigger(string name)
		{
		}

		public void StopPlayback()
		{
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			return new AnimationInfo[0];
		}
	}
}
