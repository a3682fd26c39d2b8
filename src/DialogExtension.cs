/// <summary>
/// Dialogs by id among the registered ones; nothing happens for an id with no dialog.
/// </summary>
public static class DialogExtension
{
    private static DialogInterface Find(DialogEnum.DialogId id) => Dialog.dialogs.Find(dialog => dialog != null && dialog.GetId() == (int)id);

    public static bool IsDialogEnabled(DialogEnum.DialogId id) => Find(id)?.IsEnabled() ?? false;

    public static void EnableDialog(DialogEnum.DialogId id) => Find(id)?.Enable();

    public static void DisableDialog(DialogEnum.DialogId id) => Find(id)?.Disable();

    /// <summary>
    /// Closes each open dialog.
    /// </summary>
    public static void RefreshDialog()
    {
        foreach (var dialog in Dialog.dialogs)
        {
            if (dialog != null && ((DialogInterface)dialog).IsEnabled()) dialog.Disable();
        }
    }
}
