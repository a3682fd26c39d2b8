using UnityEngine;

/// <summary>
/// Kept across scenes: plays the clip of a MusicId on the music source and of a SoundId on the sound source.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [Header("Clips")]
    [SerializeField] private MusicProperties[] music_properties;
    [SerializeField] private SoundProperties[] sound_properties;

    [Header("Sources")]
    [SerializeField] private AudioSource music_source;
    [SerializeField] private AudioSource sound_source;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        InitSources();
    }

    /// <summary>
    /// Adds the sources the scene didn't set; volumes from VariablesEnums.
    /// </summary>
    private void InitSources()
    {
        if (music_source == null) music_source = gameObject.AddComponent<AudioSource>();
        if (sound_source == null) sound_source = gameObject.AddComponent<AudioSource>();
        music_source.volume = VariablesEnums.VolumeMusicPlayer;
        sound_source.volume = VariablesEnums.VolumeSoundPlayer;
    }

    private AudioClip GetClip(AudioEnums.MusicId id)
    {
        if (music_properties == null) return null;
        foreach (MusicProperties property in music_properties)
        {
            if (property.MusicId == id) return property.AudioClip;
        }
        return null;
    }

    private AudioClip GetClip(AudioEnums.SoundId id)
    {
        if (sound_properties == null) return null;
        foreach (SoundProperties property in sound_properties)
        {
            if (property.SoundId == id) return property.AudioClip;
        }
        return null;
    }

    public void PlaySound(AudioEnums.SoundId id)
    {
        AudioClip clip = GetClip(id);
        if (clip == null) return;
        InitSources();
        sound_source.PlayOneShot(clip, VariablesEnums.VolumeSoundPlayer);
    }

    /// <summary>
    /// is_loop: the music repeats. is_restart_if_playing: starts again from the top even when this
    /// music already plays (else it goes on). is_stop_sounds: stops the sound source first.
    /// </summary>
    public void PlayMusic(AudioEnums.MusicId id, bool is_loop, bool is_restart_if_playing, bool is_stop_sounds)
    {
        AudioClip clip = GetClip(id);
        if (clip == null) return;
        InitSources();

        if (is_stop_sounds) sound_source.Stop();
        music_source.loop = is_loop;
        if (!is_restart_if_playing && music_source.isPlaying && music_source.clip == clip) return;

        music_source.Stop();
        music_source.clip = clip;
        music_source.Play();
    }
}
