/// <summary>
/// Nests TutorialId, where None is 0 and HowToEquipItem is 5.
/// </summary>
public static class TutorialEnums
{
    public enum TutorialId
    {
        None,
        HowToPlayGame,
        HowToTouchBox,
        HowToMerge,
        HowToCallBoss,
        HowToEquipItem
    }
}
