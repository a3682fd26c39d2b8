/*
 * Defines MusicId and SoundId, each starting at None (0), plus serializable structs that pair an
 * id with an AudioClip.
 */
using UnityEngine;

public static class AudioEnums
{
    public enum MusicId
    {
        None,
        Background,
        Boss
    }
    
    public enum SoundId
    {
        None,
        Fx_Touch_Button,
        Fx_UnBox,
        Fx_Purchase_Coin_Completed,
        Fx_Sword_Woosh,
        Fx_Hit_Body,
        Fx_Dead,
        Fx_Wear_Equipment,
        Fx_Craft_item,
        Fx_Merge,
        Fx_Coin,
        Fx_Diamond,
        Fx_Notice_Boss,
        Fx_Monster_Attack,
    }
}

/// <summary>
/// Serializable so Unity can store these MusicId and AudioClip pairs as inspector fields.
/// </summary>
[System.Serializable]
public struct MusicProperties
{
    public AudioEnums.MusicId MusicId;
    public AudioClip          AudioClip;
}

[System.Serializable]
public struct SoundProperties
{
    public AudioEnums.SoundId SoundId;
    public AudioClip          AudioClip;
}
