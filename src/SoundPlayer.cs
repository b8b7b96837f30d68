/*
 * Plays sound effects and the looping theme through a main and a second AudioSource. Each play
 * picks a random volume and pitch, some sounds enforce a minimum gap between plays, and the main
 * source's volume can fade gradually. Start copies the inspector fields into statics so other code
 * can call Play, SetVolume or PlaySounds without a reference, so those calls need Start to have
 * run first. GameStarted fades the theme out, GameCompleted fades it to 0.2, and PlaySounds mutes
 * or restores the sources.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static AudioSource player;
    public static AudioSource myPlayer2;
    public AudioSource player2;
    public static AudioSource windAudio;
    public static AudioSource characterAudio;
    public AudioSource windAudio2;
    public AudioSource characterAudio2;
    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        public Vector2 volumeRange;
        public Vector2 pitchRange;
        public bool source2;
        public int priority = 128;
        public float delayBetweenSounds;
        public float timeSinceLastPlay;
        public bool changingVolume;
        public float volumeDestination = .3f;
    }

    /// <summary>
    /// Indexed by Sounds enum values, so the list order must match that enum.
    /// </summary>
    public List<Sound> sounds = new List<Sound>();

    public static List<Sound> mySounds = new List<Sound>();

    public float themeRepeatTime = 360;
    public static bool soundOn = true;
    private float currentThemeTime;
    private static float currentThemeVolume = .3f;

    private void Start()
    {
        player = audio;
        myPlayer2 = player2;
        mySounds = sounds;
        windAudio = windAudio2;
        characterAudio = characterAudio2;

        Messenger<int>.AddListener("GameStarted", OnGameStart);
        Messenger.AddListener("GameCompleted", OnGameComplete);

        if (soundOn)
        {
            Play((int) Sounds.Theme);
        }
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("GameStarted", OnGameStart);
        Messenger.RemoveListener("GameCompleted", OnGameComplete);
    }

    private void OnGameStart(int i)
    {
        if (soundOn)
        {
            SetVolume((int) Sounds.Theme, 0);
        }
        // Stored even while muted, so PlaySounds(true) later fades back to the level the current
        // phase calls for.
        currentThemeVolume = 0;
    }

    private void OnGameComplete()
    {
        if (soundOn)
        {
            SetVolume((int) Sounds.Theme, .2f);
        }
        currentThemeVolume = .2f;
    }

    public static void PlaySounds(bool sounds)
    {
        soundOn = sounds;
        if (soundOn)
        {
            SetVolume((int) Sounds.Theme, currentThemeVolume);
            characterAudio.volume = 1;
        }
        else
        {
            player.volume = 0;
            windAudio.volume = 0;
            characterAudio.volume = 0;
        }
    }

    private void Update()
    {
        foreach (Sound s in sounds)
        {
            // Only throttled sounds keep a timer.
            if (s.delayBetweenSounds > 0)
            {
                s.timeSinceLastPlay += Time.deltaTime;
            }

            // The fade always acts on the main source, at 0.1 volume per second, so going from 0
            // to 0.2 takes 2 s. While muted the fade halts with changingVolume still set, and it
            // resumes when sound comes back on.
            if (s.changingVolume && soundOn)
            {
                if (s.volumeDestination > player.volume)
                {
                    player.volume += .1f * Time.deltaTime;
                    if (player.volume >= s.volumeDestination)
                    {
                        player.volume = s.volumeDestination;
                        s.changingVolume = false;
                    }
                }
                else if (s.volumeDestination < player.volume)
                {
                    player.volume -= .1f * Time.deltaTime;
                    if (player.volume <= s.volumeDestination)
                    {
                        player.volume = s.volumeDestination;
                        s.changingVolume = false;
                    }
                }
            }
        }

        if (soundOn)
        {
            // The theme restarts every themeRepeatTime seconds of unmuted time; the timer does not
            // advance while muted.
            currentThemeTime += Time.deltaTime;
            if (currentThemeTime > themeRepeatTime)
            {
                currentThemeTime = 0;
                Play((int) Sounds.Theme);
            }
        }
    }

    public static void SetVolume(int soundIndex, float volume)
    {
        Sound s = mySounds[soundIndex];
        // Only records the target; Update carries out the fade.
        s.changingVolume = true;
        s.volumeDestination = volume;
    }

    public static void Play(int soundIndex)
    {
        if (!soundOn)
            return;
        Sound s = mySounds[soundIndex];

        // A throttled sound plays only when more than delayBetweenSounds has passed since its last
        // play, and playing restarts its timer. With a 0.5 s delay, a request at 0.4 s is dropped
        // and one at 0.6 s plays.
        if (s.delayBetweenSounds > 0)
        {
            if (s.timeSinceLastPlay > s.delayBetweenSounds)
            {
                s.timeSinceLastPlay = 0;
            }
            else
                return;
        }

        float volume = Random.Range(s.volumeRange.x, s.volumeRange.y);
        float pitch = Random.Range(s.pitchRange.x, s.pitchRange.y);

        // Sounds flagged source2 go to the second source, which the fade in Update does not touch.
        if (s.source2)
        {
            myPlayer2.priority = s.priority;
            myPlayer2.volume = volume;
            myPlayer2.pitch = pitch;
            myPlayer2.PlayOneShot(s.clip);
        }
        else
        {
            player.priority = s.priority;
            // The main source carries the theme; once faded to 0 for play it stays silent.
            if (player.volume != 0)
                player.volume = volume;
            player.pitch = pitch;
            player.PlayOneShot(s.clip);
        }
    }
}
