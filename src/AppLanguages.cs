/// <summary>
/// UI strings set in code. VFXNumberDisplay matches the miss and block texts exactly and the
/// critical text by "暴击".
/// </summary>
public static class AppLanguages
{
    public static string Text_miss_damage = "躲避";
    public static string Text_block_damage = "格挡";
    public static string Text_critical_damage = "暴击 {0}";
    public static string Text_lv2 = "第{0}关";
    public static string Text_max_level_item = "已是最高等级";
    public static string Text_not_have_item = "没有可打造的装备";
    public static string Text_full_inventory = "{0}背包已满";

    // Indexed by TabInventoryId.
    public static string[] Text_tab_names = { "", "武器", "护甲", "盾牌", "饰品" };
}
