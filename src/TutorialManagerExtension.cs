using UnityEngine;

/// <summary>
/// Does nothing without a Tutorial.
/// </summary>
public static class TutorialManagerExtension
{
    public static bool IsTutorialCompleted(TutorialEnums.TutorialId id) => UserData.Instance.IsTutorialCompleted((int)id);

    /// <summary>
    /// Shows the pointer on the tutorial's target: the Start button, or the boss icon.
    /// </summary>
    public static void ExecuteTutorial(TutorialEnums.TutorialId id)
    {
        if (Singleton<Tutorial>.InstanceAwake() == null) return;

        switch (id)
        {
            case TutorialEnums.TutorialId.HowToPlayGame:
                UITop ui_top = Object.FindObjectOfType<UITop>();
                if (ui_top != null) Singleton<Tutorial>.Instance.Show(id, ui_top.GetStartButtonPosition);
                break;
            case TutorialEnums.TutorialId.HowToCallBoss:
                if (Singleton<UIGame>.InstanceAwake() != null) Singleton<Tutorial>.Instance.Show(id, Singleton<UIGame>.Instance.GetPositionIconBoss());
                break;
        }
    }

    /// <summary>
    /// A tap while a tutorial shows completes it: saved, pointer hidden.
    /// </summary>
    public static void PostTapAnyWhere()
    {
        if (Singleton<Tutorial>.InstanceAwake() == null) return;

        Tutorial tutorial = Singleton<Tutorial>.Instance;
        TutorialEnums.TutorialId id = tutorial.GetShowId();
        if (id == TutorialEnums.TutorialId.None) return;

        UserData.Instance.SetTutorialCompleted((int)id);
        SaveGame.Save();
        tutorial.Hide();
    }
}
