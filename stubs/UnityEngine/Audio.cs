// Stand-in for the Unity engine: audio. Nothing is heard; a source keeps its settings and whether it plays.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }

		// True from Play until Stop; a source without a clip never plays.
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
