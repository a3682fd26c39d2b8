/// <summary>
/// Does nothing without a SoundManager.
/// </summary>
public static class SoundManagerExtension
{
    public static void PlayAudioSound(this AudioEnums.SoundId id)
    {
        if (Singleton<SoundManager>.InstanceAwake() == null) return;
        Singleton<SoundManager>.Instance.PlaySound(id);
    }

    /// <summary>
    /// See SoundManager.PlayMusic for the flags.
    /// </summary>
    public static void PlayAudioMusic(this AudioEnums.MusicId id, bool is_loop, bool is_restart_if_playing, bool is_stop_sounds)
    {
        if (Singleton<SoundManager>.InstanceAwake() == null) return;
        Singleton<SoundManager>.Instance.PlayMusic(id, is_loop, is_restart_if_playing, is_stop_sounds);
    }
}
