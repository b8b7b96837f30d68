/*
 * Plays game sounds through two AudioSources held in static fields, so any script can call the
 * static Play, PlayAtLocation and SetVolume methods with an index into the sound list. Start
 * copies the inspector references and sound list into those statics, reads the GameSound
 * preference and plays entry 0, which Update plays again every themeRepeatTime seconds. Game start
 * and completion messages set a target volume for entry 0 (0 or 0.3), and Update moves the oneshot
 * source toward it at 0.1 per second. Per-sound cooldowns work by counting timeSinceLastPlay up
 * each frame, and the static methods only work after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastleSoundPlayer : MonoBehaviour 
{
    /// <summary>
    /// Per-entry settings edited in the inspector. The volume and pitch ranges are sampled from x
    /// to y with Random.Range on each play, and source2 sends the clip to the looping source
    /// instead of the oneshot source.
    /// </summary>
    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        public Vector2 volumeRange;
        public Vector2 pitchRange;
        public bool source2;
        public bool loop;
        public int priority = 128;
        public float delayBetweenSounds;
        /// <summary>
        /// Counts up in Update only while delayBetweenSounds is above 0, and a play resets it to 0.
        /// Starting from 0, the first play of a delayed sound is refused until one full delay has
        /// passed.
        /// </summary>
        public float timeSinceLastPlay;
        /// <summary>
        /// While changingVolume is set and sound is on, Update moves the oneshot source toward
        /// volumeDestination and clears the flag on arrival.
        /// </summary>
        public bool changingVolume;
        public float volumeDestination = 0.3f;
    }
    public static AudioSource looping;
    public static AudioSource oneshot;
    /// <summary>
    /// Filled by Start so the static methods can reach the scene's sources and sounds. A call made
    /// before Start runs finds null sources or an empty list and fails.
    /// </summary>
    public static List<Sound> mySounds = new List<Sound>();

    public List<Sound> sounds = new List<Sound>();
    public float themeRepeatTime = 360f;

    public AudioSource loopingReference;
    public AudioSource oneshotReference;

    public static bool soundOn = true;

    float currentThemeTime;
    /// <summary>
    /// The theme level is tracked even while sound is off, so PlaySounds(true) can fade back to the
    /// level that matches the game state.
    /// </summary>
    static float currentThemeVolume = 0.3f;
    static bool waitingSound = false;
    static Sound nextSound;

	// Use this for initialization
	void Start () 
    {
        looping = loopingReference;
        oneshot = oneshotReference;
        mySounds = sounds;

        Messenger.AddListener("GameStartedCastle", OnGameStart);
        Messenger.AddListener("GameCompletedCastle", OnGameComplete);

        // Any stored value other than 1 turns sound off, including the default 0 when the key was
        // never saved.
        if (PlayerPrefs.GetInt("GameSound") == 1)
        {
            soundOn = true;
        }
        else
        {
            soundOn = false;
        }

        if (soundOn)
            Play(0);
	}

    void OnDestroy()
    {
        Messenger.RemoveListener("GameStartedCastle", OnGameStart);
        Messenger.RemoveListener("GameCompletedCastle", OnGameComplete);
    }

    void OnGameStart()
    {
        if (soundOn)
        {
            // This fades the theme out during play instead of stopping it, and the fade itself
            // runs in Update.
            SetVolume(0, 0);
        }

        currentThemeVolume = 0f;
    }

    void OnGameComplete()
    {
        if (soundOn)
        {
            SetVolume(0, 0.3f);
        }

        currentThemeVolume = 0.3f;
    }

    public static void PlaySounds(bool sounds)
    {
        soundOn = sounds;

        if (soundOn)
        {
            SetVolume(0, currentThemeVolume);
            // Only the looping source is set back to full here. The oneshot source returns through
            // the fade toward currentThemeVolume.
            looping.volume = 1;
        }
        else
        {
            looping.volume = 0;
            oneshot.volume = 0;
        }
    }

    /// <summary>
    /// Stores the entry and raises waitingSound. Update clears waitingSound when an upward fade
    /// reaches its target.
    /// </summary>
    public static void QueueSound(int soundIndex)
    {
        waitingSound = true;
        nextSound = mySounds[soundIndex];
    }

    public static void Stop()
    {
        
    }

	// Update is called once per frame
	void Update () 
    {
        // After Start this is the same list object as mySounds, so changes made through the static
        // methods are seen here.
        foreach (Sound sound in sounds)
        {
            if (sound.delayBetweenSounds > 0)
            {
                sound.timeSinceLastPlay += Time.deltaTime;
            }
            if (sound.changingVolume && soundOn)
            {
                // Fades always act on the oneshot source, at 0.1 per second, so a fade from 0 to
                // 0.3 takes about 3 seconds.
                if (sound.volumeDestination > oneshot.volume)
                {
                    // An upward fade restarts the source if it has stopped, so fading back in also
                    // resumes playback.
                    if (!oneshot.isPlaying)
                        oneshot.Play();
                    oneshot.volume += 0.1f * Time.deltaTime;
                    // Clamping to the target stops a long frame from overshooting, and it ends the
                    // fade.
                    if (oneshot.volume >= sound.volumeDestination)
                    {
                        oneshot.volume = sound.volumeDestination;
                        sound.changingVolume = false;
                        waitingSound = false;
                    }
                }
                else if (sound.volumeDestination < oneshot.volume)
                {
                    oneshot.volume -= 0.1f * Time.deltaTime;
                    if (oneshot.volume <= sound.volumeDestination)
                    {
                        oneshot.volume = sound.volumeDestination;
                        sound.changingVolume = false;
                    }
                }
            }
        }

        if (soundOn)
        {
            // The theme timer advances only while sound is on. After themeRepeatTime seconds (360
            // by default) it resets and Play(0) runs again.
            currentThemeTime += Time.deltaTime;

            if (currentThemeTime > themeRepeatTime)
            {
                currentThemeTime = 0;
                Play(0);
            }
        }
	}

    /// <summary>
    /// Only records the target. Nothing changes until Update steps the oneshot source toward it,
    /// and Update does so only while sound is on.
    /// </summary>
    public static void SetVolume(int soundIndex, float volume)
    {
        Sound sound = mySounds[soundIndex];
        sound.changingVolume = true;
        sound.volumeDestination = volume;
    }

    public static void PlayAtLocation(int soundIndex, Vector3 position)
    {
        if (!soundOn)
            return;

        Sound s = mySounds[soundIndex];

        // Cooldown gate: with delayBetweenSounds 0.5, a call 0.3 s after the last accepted play
        // returns silently and leaves the timer running.
        if (s.delayBetweenSounds > 0)
        {
            if (s.timeSinceLastPlay > s.delayBetweenSounds)
            {
                s.timeSinceLastPlay = 0;
            }
            else
            {
                return;
            }
        }
        float volume = Random.Range(s.volumeRange.x, s.volumeRange.y);
        float pitch = Random.Range(s.pitchRange.x, s.pitchRange.y);

        // source2 entries play on the looping source and copy their loop flag onto it. Other
        // entries use the oneshot source, and looping entries without source2 play nothing.
        if (s.source2)
        {
            looping.priority = s.priority;
            looping.volume = volume;
            looping.pitch = pitch;
            looping.loop = s.loop;

            looping.PlayOneShot(s.clip);
        }
        else if (!s.loop)
        {
            oneshot.priority = s.priority;
            // A oneshot source held at 0 by PlaySounds(false) or a fade stays at 0, so its effects
            // remain silent until it is raised again.
            if (oneshot.volume != 0)
                oneshot.volume = volume;
            oneshot.pitch = pitch;

            oneshot.PlayOneShot(s.clip);
        }
    }

    public static void Play(int soundIndex)
    {
        if (!soundOn)
            return;

        Sound s = mySounds[soundIndex];

        if (s.delayBetweenSounds > 0)
        {
            if (s.timeSinceLastPlay > s.delayBetweenSounds)
            {
                s.timeSinceLastPlay = 0;
            }
            else
            {
                return;
            }
        }
        float volume = Random.Range(s.volumeRange.x, s.volumeRange.y);
        float pitch = Random.Range(s.pitchRange.x, s.pitchRange.y);

        if (s.source2)
        {
            looping.priority = s.priority;
            // Unlike PlayAtLocation, this keeps a zero level on the looping source, so after
            // PlaySounds(false) source2 entries stay silent here.
            if (looping.volume != 0)
                looping.volume = volume;
            looping.pitch = pitch;
            looping.loop = s.loop;

            looping.PlayOneShot(s.clip);
        }
        else if (!s.loop)
        {
            // Reached only for non-looping entries. A looping entry not marked source2 plays
            // nothing. The oneshot source carries the theme; once faded to 0 it stays silent.
            oneshot.priority = s.priority;
            if (oneshot.volume != 0)
                oneshot.volume = volume;
            oneshot.pitch = pitch;
            // Play() starts the clip already assigned to the oneshot source, not s.clip, and
            // restarts it from the beginning.
            oneshot.Play();
        }
    }
}
