/*
 * Keeps sound-effect and music switches and saves them between sessions as PlayerPrefs keys: a key
 * that exists means that channel is off. Awake loads the switches and publishes the component as
 * the static instance. Start assigns the first music clip. OnDisable writes the switches back. The
 * static enableMusic property works through that instance's AudioSource, so Awake must have run
 * before it is used.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Sound")]
public class SoundControl : UnityEngine.MonoBehaviour 
{
	public AudioClip[] music;
    public AudioClip coinSound;
    public AudioClip expSound;
    public AudioClip buttonSound;
    public AudioClip buildSound;

    static private bool _enableMusic = false;

    public static SoundControl instance;

	public bool enableSounds = true;

    public string serializedSettings = string.Empty;

    void Awake()
    {
        instance = this;

        // If the key is missing, sound is on.
        enableSounds = !PlayerPrefs.HasKey("dissnd");
        enableMusic = !PlayerPrefs.HasKey("dismus");

	}

    /// <summary>
    /// Sets a key only when a channel is off and deletes it when the channel is on, so what Awake
    /// reads next time matches the current switches.
    /// </summary>
    void OnDisable()
    {
        if (!enableSounds)
            PlayerPrefs.SetInt("dissnd", 1);
        else if (PlayerPrefs.HasKey("dissnd"))
            PlayerPrefs.DeleteKey("dissnd");

        if (!_enableMusic)
            PlayerPrefs.SetInt("dismus", 1);
        else if (PlayerPrefs.HasKey("dismus"))
            PlayerPrefs.DeleteKey("dismus");

        PlayerPrefs.Save();
    }

    void Start()
    {
        audio.clip = music[0];
        // Applying the saved flag again after the clip is set makes the setter check it against
        // the real playing state and start playback if needed.
        enableMusic = _enableMusic;
    }

    public static bool enableMusic
    {
        get
        {
            // True only when music is switched on and the source is actually playing.
            return _enableMusic && instance.audio.isPlaying;
        }
        set
        {
            // Returns early only when the requested value already matches the getter, which also
            // depends on isPlaying.
            if (value == enableMusic)
                return;
            _enableMusic = value;
            if (value)
                instance.audio.Play();
            else
                instance.audio.Stop();
        }
    }

    public void PlaySound(AudioClip clip)
    {
        // Plays a one-shot at volume 1 and pitch 1, and only when sounds are enabled.
        if (enableSounds) NGUITools.PlaySound(clip, 1f, 1f);
    }
}
