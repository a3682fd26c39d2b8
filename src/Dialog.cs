using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One dialog of DialogEnum. The panel shows and hides; this object stays active so it can be
/// found. The panels' content is not part of this class.
/// </summary>
public class Dialog : MonoBehaviour, DialogInterface
{
    [SerializeField] private DialogEnum.DialogId id;
    [SerializeField] private GameObject panel;

    internal static readonly List<Dialog> dialogs = new List<Dialog>();

    /// <summary>
    /// True while any dialog is open.
    /// </summary>
    public static bool IsEnabled => dialogs.Exists(dialog => dialog != null && ((DialogInterface)dialog).IsEnabled());

    private void Awake()
    {
        dialogs.Add(this);
        Disable();
    }

    private void OnDestroy() => dialogs.Remove(this);

    public void Enable() => panel.SetActive(true);

    public void Disable() => panel.SetActive(false);

    public int GetId() => (int)id;

    bool DialogInterface.IsEnabled() => panel.activeSelf;
}
