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
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		// True from Play until Stop or Pause; a source without a clip never plays.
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

		public void Pause()
		{
			playing = false;
		}

		// A one-shot plays over whatever is playing and does not change isPlaying.
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}
}
