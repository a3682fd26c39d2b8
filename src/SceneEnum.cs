/// <summary>
/// Maps each SceneId to its scene name by position in SceneKey, so the enum and the array must keep
/// the same order and length.
/// </summary>
public static class SceneEnum
{
    static readonly string[] SceneKey =
    {
        "Scene-Dev",
        "Scene-Init",
        "Scene-Loading",
        "Scene-Empty"
    };

    public enum SceneId
    {
        Scene_Dev,
        Scene_Init,
        Scene_Loading,
        Scene_Empty
    }

    public static string GetKey(SceneId id)
    {
        return SceneKey[(int)id];
    }
}
