using UnityEngine;

/// <summary>
/// Forwards to the UIMessage of the scene; does nothing when there is none.
/// </summary>
public static class MessageExtension
{
    public static void DisplayMessage(string message) => Singleton<UIMessage>.Instance?.DisplayMessage(message);

    public static void DisplayMessage(Sprite icon, int lvl, string ability, float block_change, int def, int min_damage, int max_damage, int hp)
        => Singleton<UIMessage>.Instance?.DisplayMessage(icon, lvl, ability, block_change, def, min_damage, max_damage, hp);

    public static void EnableWarningBoss() => Singleton<UIMessage>.Instance?.EnableWarningBoss();

    /// <summary>
    /// False without a UIMessage.
    /// </summary>
    public static bool IsEnabledInformationEquipment() => Singleton<UIMessage>.Instance?.IsEnabledInformation() ?? false;

    public static void CloseMessage() => Singleton<UIMessage>.Instance?.CloseMessage();

    public static void MessageFullInventory(TabInventoryId tab)
        => DisplayMessage(string.Format(AppLanguages.Text_full_inventory, AppLanguages.Text_tab_names[(int)tab]));
}
