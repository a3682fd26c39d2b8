/*
 * Defines DialogId, starting at None (0), and DialogInterface for enabling, disabling, identifying
 * and querying a dialog.
 */
using UnityEngine;

public static class DialogEnum
{
    public enum DialogId
    {
        None,
        Shop,
        Gears,
        Skills,
        Setting,
        CharInfor,
        Boost,
    }
}
public interface DialogInterface
{
    void Enable();
    void Disable();
    int GetId();
    bool IsEnabled();
}
