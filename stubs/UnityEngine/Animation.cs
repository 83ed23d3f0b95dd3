// Stand-in for the Unity engine: animation. Nothing moves; Animation keeps which clip it was told to play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
	}

	// A clip playing on an Animator layer.
	public struct AnimationInfo
	{
		public AnimationClip clip { get; set; }
		public float weight { get; set; }
	}

	// The legacy animation component: clips by name, one playing at a time.
	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
			{
				state = new AnimationState();
				state.name = newName;
				states.Add(state);
			}
			state.clip = clip;
		}

		// Starts the named clip and stops the others; false when there is no clip of that name.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in states)
				s.enabled = false;
			state.enabled = true;
			state.time = 0f;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				s.enabled = false;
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
