using UnityEngine;

/// <summary>
/// The tutorial pointer; shows one tutorial at a time.
/// </summary>
public class Tutorial : Singleton<Tutorial>
{
    [SerializeField] private Transform pointer;

    private TutorialEnums.TutorialId show_id = TutorialEnums.TutorialId.None;

    protected override void Awake()
    {
        base.Awake();
        // A Show made before this Awake (another object's Awake ran first) stays.
        if (show_id == TutorialEnums.TutorialId.None) pointer.gameObject.SetActive(false);
    }

    public void Show(TutorialEnums.TutorialId id, Vector3 position)
    {
        show_id = id;
        pointer.position = position;
        pointer.gameObject.SetActive(true);
    }

    public void Hide()
    {
        show_id = TutorialEnums.TutorialId.None;
        pointer.gameObject.SetActive(false);
    }

    /// <summary>
    /// The tutorial that shows; None when hidden.
    /// </summary>
    public TutorialEnums.TutorialId GetShowId() => show_id;
}
