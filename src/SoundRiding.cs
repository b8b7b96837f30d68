using UnityEngine;

/// <summary>
/// Static audio front end for Highland Run: the music, the ambient on its own source and the bow.
/// </summary>
public class SoundRiding : MonoBehaviour
{
    public enum Sounds
    {
        BowAndArrow,
        Ambient,
        BowFire
    }

    /// <summary>
    /// One source and one clip for each entry of Sounds, in its order.
    /// </summary>
    public AudioSource[] sources;
    public AudioClip[] clips;

    private static SoundRiding instance;
    private static bool soundOn = true;

    private void Start()
    {
        instance = this;
        // Follows the menu's sound setting; a missing key is the first launch, with sound on.
        soundOn = !PlayerPrefs.HasKey("GameSound") || PlayerPrefs.GetInt("GameSound") == 1;
        Play(Sounds.Ambient);
    }

    public static void Play(Sounds sound)
    {
        if (!soundOn)
            return;
        AudioSource source = instance.sources[(int) sound];
        AudioClip clip = instance.clips[(int) sound];
        if (sound == Sounds.BowFire)
        {
            source.PlayOneShot(clip);
        }
        else
        {
            source.clip = clip;
            source.Play();
        }
    }

    public static void SetVolume(Sounds sound, float volume)
    {
        instance.sources[(int) sound].volume = volume;
    }

    /// <summary>
    /// Stops the music; the ambient goes on.
    /// </summary>
    public static void Stop()
    {
        instance.sources[(int) Sounds.BowAndArrow].Stop();
    }
}
