/*
 * Persistent audio hub reached through Instance. It plays the intro and then the looping music,
 * plays one-shot effects by index into sounds, and keeps reference-counted looping effects on the
 * LoopSounds channels. Obstacles raise a channel's count as they approach and lower it when they
 * leave or are destroyed, so the loop keeps playing while any of them needs it.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource MusicIntro;
    public AudioSource Music;
    public AudioSource Sounds;
    public AudioClip[] sounds;
    public AudioSource[] LoopSounds;
    /// <summary>
    /// Per-channel count of requests for each LoopSounds source; its size of three matches the
    /// channels used elsewhere.
    /// </summary>
    private int[] LoopSoundsEnable = new int[3];
    public float Volume = 0.4f;
    public float SoundVolume = 0.4f;


    #region Singleton

    public static MusicController Instance { get; private set; }
    #endregion

    public void PlaySound(int SoundNumber)
    {
        Sounds.clip = sounds[SoundNumber];
        Sounds.volume = SoundVolume;
        // PlayOneShot lets overlapping effects mix instead of cutting each other off.
        Sounds.PlayOneShot(sounds[SoundNumber], SoundVolume);
    }

    public void StopLoopSounds()
    {
        foreach(AudioSource L in LoopSounds)
        {
            L.Stop();
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // The intro starts only on the first instance, so a scene reload does not restart it.
            MusicIntro.Play();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Starts the main music once the intro has finished, and restarts it whenever it stops.
        if (!MusicIntro.isPlaying && !Music.isPlaying)
            Music.Play();
    }

    public void SetVolume(float Volume)
    {
        Music.volume = Volume;
        MusicIntro.volume = Volume;
    }

    public void SetSoundVolume(float Volume)
    {
        SoundVolume = Volume;
        Sounds.volume = Volume;
    }

    /// <summary>
    /// Two Boulder requests give a count of 2, and one release leaves 1, so the loop keeps going.
    /// The count is clamped at 0 and the source stops when it reaches 0. A new request only sets
    /// the clip if the channel is silent.
    /// </summary>
    public void PlayLoopSound(int SoundNumber, int NumberOfMusic, bool enable)
    {
        if (!enable)
        {
            LoopSoundsEnable[NumberOfMusic] -= 1;
            if (LoopSoundsEnable[NumberOfMusic] <= 0)
            {
                LoopSoundsEnable[NumberOfMusic] = 0;
                LoopSounds[NumberOfMusic].Stop();
            }
        }
        else
        {
            LoopSoundsEnable[NumberOfMusic] += 1;
            if (!LoopSounds[NumberOfMusic].isPlaying)
            {
                LoopSounds[NumberOfMusic].volume = SoundVolume;
                LoopSounds[NumberOfMusic].clip = sounds[SoundNumber];
                LoopSounds[NumberOfMusic].Play();
            }
        }
    }
    
}
