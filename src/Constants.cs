/*
 * Shared constants for fade and shake animation timing, player volumes and wait delays, plus an
 * enum of tags mapped to tag strings.
 */
using UnityEngine;

public static class VariablesEnums
{
    public const float AnimationDurationFade = 0.5f;
    public const float FillAmountDurationFade = 0.2f;
    public const float AnimationDurationShake = 0.3f;
    public static Vector3 AnimationShakeLength = new Vector3(0.1f, 0.1f, 0.1f);

    public const float VolumeMusicPlayer = 1f;
    public const float VolumeSoundPlayer = 1f;

    public const float WaitForSeconds = 1f;
    public const float WaitForHalfSeconds = 0.5f;
    public const float WaitForDoubleFrame = 0.25f;
}

public static class TagEnum
{
    public enum TagId
    {
        Enemy,
        Player,
    }

    /// <summary>
    /// Order must match TagId, because GetKey indexes this array by the enum's integer value;
    /// Player (1) gives "Player".
    /// </summary>
    private static readonly string[] TagKey =
    {
        "Enemy",
        "Player",
    };

    public static string GetKey(TagId id) => TagKey[(int)id];
}
