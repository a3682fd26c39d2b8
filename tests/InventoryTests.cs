/*
 * Drives the inventory screen with Session presses, taps, drags and holds, then checks the result
 * through Inventory queries, UI label texts and the lists saved in UserData. Every test starts
 * from the same grid, built by the constructor's setup. EmptyPoint finds a free point in the
 * weapons tab, and AssertAt checks that a node has arrived at a point.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The inventory grid through the scenes. The saved game each test starts from:
/// weapons: items 2, 2, 3 (3/4), level 1 worn; armor: items 30 (the armor maximum), 30, 12;
/// shields: one box, level 12 worn; trinkets: items 1, 1, 1, 1 (full); one extra craft slot (cap 6).
/// </summary>
public class InventoryTests : GameTest
{
    /// <summary>
    /// The setup runs on the save between Session.Start and the boot wait, so the scenes load these
    /// lists as if they were a saved game.
    /// </summary>
    public InventoryTests() : base(data =>
    {
        data.weapon_items.AddRange(new[] { 2, 2, 3 });
        data.weapon_equipment_char_level = 1;
        data.armor_items.AddRange(new[] { 30, 30, 12 });
        data.shield_box.Add(1);
        data.shield_equipment_char_level = 12;
        data.trinket_items.AddRange(new[] { 1, 1, 1, 1 });
        data.gears[(int)GearEnum.GearId.RaiseSlotCraft] = 1;
    }) { }

    static string Toast => Text("MessageText");

    /// <summary>The node's place and its sprite both at that point (within Unity's == tolerance).</summary>
    static void AssertAt(Vector2 point, INode node)
    {
        // Checking the transform as well as GetPosition catches a node whose logical place moved
        // while its sprite did not.
        Assert.True(node.GetPosition() == point, $"{node.GetPosition()} is not {point}");
        Assert.True(node.transform.position == (Vector3)point, $"{node.transform.position} is not {point}");
    }

    /// <summary>A grid point at least 1.5 units from every item of the weapons tab.</summary>
    static Vector2 EmptyPoint()
    {
        // Scans rows y = -3 to -7 and columns x = -4 to 4 in steps of 1, which is 45 points, and
        // returns the first free one, top row first, left to right.
        for (float y = -3; y >= -7.5f; y -= 1)
            for (float x = -4; x <= 4; x += 1)
            {
                var point = new Vector2(x, y);
                bool free = true;
                // Stops at the first index where Item returns null, so only items at contiguous
                // indices from 0 are checked, and the distance must exceed 1.5 strictly.
                for (int i = 0; Item(i) != null; i++) free &= Vector2.Distance(Item(i).GetPosition(), point) > 1.5f;
                if (free) return point;
            }
        throw new InvalidOperationException("no empty grid point");
    }

    [Fact]
    public void Craft_stocks_boxes_on_its_timer_and_the_button_puts_one_into_the_open_tab()
    {
        // Nothing is stocked at boot, so the press only shows the not-have-item toast.
        Session.Press("Craft");
        Assert.Equal(AppLanguages.Text_not_have_item, Toast);
        Assert.Equal("0/6", Text("CraftCount"));

        Session.Wait(GameConfig.Instance.max_time_craft);
        Assert.Equal("1/6", Text("CraftCount"));
        // The box lands in the weapons tab, so 3 items plus 1 box make 4/4, and weapon_box records
        // it.
        Session.Press("Craft");
        Assert.Equal("0/6", Text("CraftCount"));
        Assert.Equal("4/4", Text("WeaponSpace"));
        Assert.Equal(new[] { 1 }, UserData.Instance.weapon_box);
        GiftBox box = Find<GiftBox>();
        // Assert.Same proves that the grid maps the box's position back to this very GiftBox
        // instance.
        Assert.Same(box, Grid.GetItemWithPosition(box.GetPosition(), TabInventoryId.Weapons));

        Session.Wait(GameConfig.Instance.max_time_craft);
        Session.Press("Craft");
        // At 4/4 the press is refused with the full-inventory toast, and the stocked box stays, so
        // the count remains 1/6.
        Assert.Equal(string.Format(AppLanguages.Text_full_inventory, AppLanguages.Text_tab_names[1]), Toast);
        Assert.Equal("1/6", Text("CraftCount"));
        Assert.Equal("4/4", Text("WeaponSpace"));

        // The worn weapon taken off into the full tab puts it past its cap; crafting still refuses.
        Vector2 to = EmptyPoint();
        // (-3, 0) lies inside the weapons bag slot, so this drag takes off the worn level-1
        // weapon.
        Session.Drag(-3, 0, to.x, to.y);
        Session.Wait(0.5f);
        Assert.Equal("5/4", Text("WeaponSpace"));
        Session.Press("Craft");
        Assert.Equal("1/6", Text("CraftCount"));
        Assert.Equal("5/4", Text("WeaponSpace"));
    }

    [Fact]
    public void A_tap_on_a_box_opens_it_into_an_item_of_the_games_level()
    {
        Session.Press("TabShield");
        GiftBox box = Find<GiftBox>();
        Vector2 at = box.GetPosition();
        Session.Tap(at.x, at.y);
        Session.Wait(0.5f);

        // The opened item takes the box's index 0 and its exact position, and the save moves from
        // shield_box to shield_items.
        INode item = Item(0, TabInventoryId.Shield);
        Assert.InRange(item.GetLevel(), 7, 8); // worn 12: 12 - 5, maybe + 1
        AssertAt(at, item);
        Assert.Null(Find<GiftBox>());
        Assert.Empty(UserData.Instance.shield_box);
        Assert.Equal(new[] { item.GetLevel() }, UserData.Instance.shield_items);
        Assert.Equal(1, Contains.Inventory_shield_quantity);
    }

    [Fact]
    public void An_item_dropped_on_one_of_its_level_merges_into_the_next_level()
    {
        // The target is taken before the drag, because indices shift once the dragged item is
        // gone.
        INode target = Item(1);
        Printed();
        DragItem(Item(0), target.GetPosition());

        Assert.Equal(3, target.GetLevel());
        // The two level-2 items became one level 3 beside the existing level 3, so the tab shrinks
        // to two entries and index 2 is empty.
        Assert.Equal(new[] { 3, 3 }, UserData.Instance.weapon_items.OrderBy(l => l));
        Assert.Null(Item(2));
        Assert.Equal("2/4", Text("WeaponSpace"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("fx_merge"));
        Assert.Contains("[audio] sound_Fx_Merge", Printed());
    }

    [Fact]
    public void A_merge_at_the_tabs_max_level_is_refused_and_the_item_flies_back()
    {
        Session.Press("TabArmor");
        // Both armor items are at max_armor_level, so their levels match but they cannot merge.
        INode held = Item(0, TabInventoryId.Armor), target = Item(1, TabInventoryId.Armor);
        Vector2 from = held.GetPosition();
        DragItem(held, target.GetPosition());

        Assert.Equal(AppLanguages.Text_max_level_item, Toast);
        AssertAt(from, held);
        Assert.Equal(GameConfig.Instance.max_armor_level, held.GetLevel());
        Assert.Equal(GameConfig.Instance.max_armor_level, target.GetLevel());
        Assert.Equal("3/4", Text("ArmorSpace"));
    }

    [Fact]
    public void Items_move_to_an_empty_grid_point_and_swap_with_an_item_of_another_level()
    {
        INode two = Item(0), three = Item(2);
        Vector2 to = EmptyPoint();
        DragItem(three, to);
        AssertAt(to, three);

        Vector2 at_two = two.GetPosition();
        // Level 2 dropped on level 3 cannot merge, so the two items trade places and keep their
        // levels.
        DragItem(two, to);
        AssertAt(to, two);
        AssertAt(at_two, three);
        Assert.Equal(new[] { 2, 3 }, new[] { two.GetLevel(), three.GetLevel() });
    }

    [Fact]
    public void An_item_dropped_on_its_bag_slot_is_worn_and_dragging_from_the_slot_takes_it_off()
    {
        PlayerStats Stats() => GameManager.Instance.GetPlayer().GetStateWithAbility();
        int worn_one = Stats().max_dmg;
        string capacity = Text("FightingCapacity");
        // Dropping on the weapons bag slot wears the level-3 item, and the level-1 item that was
        // worn takes grid index 2, so the count stays 3/4.
        DragItem(Item(2), new Vector2(-3, 0));

        Assert.Equal("Lv 3", Text("SlotWeaponsLevel"));
        Assert.Equal(3, UserData.Instance.weapon_equipment_char_level);
        Assert.True(Stats().max_dmg > worn_one);
        Assert.NotEqual(capacity, Text("FightingCapacity"));
        Assert.Equal(new[] { 2, 2, 1 }, new[] { Item(0).GetLevel(), Item(1).GetLevel(), Item(2).GetLevel() });
        Assert.Equal("3/4", Text("WeaponSpace"));

        Vector2 to = EmptyPoint();
        // Dragging out of the slot leaves nothing worn, and the item is appended as index 3 at the
        // drop point, raising the count to 4/4.
        Session.Drag(-3, 0, to.x, to.y);
        Session.Wait(0.5f);
        Assert.Equal(0, UserData.Instance.weapon_equipment_char_level);
        Assert.Null(Named("SlotWeaponsLevel"));
        Assert.True(Stats().max_dmg < worn_one);
        INode off = Item(3);
        Assert.Equal(3, off.GetLevel());
        AssertAt(to, off);
        Assert.Equal("4/4", Text("WeaponSpace"));

        // The slot is empty now: dragging from it gives no item.
        Session.Drag(-3, 0, 0, -5);
        Session.Wait(0.5f);
        Assert.Null(Item(4));
        Assert.Equal(new[] { 2, 2, 1, 3 }, UserData.Instance.weapon_items);
        Assert.Equal("4/4", Text("WeaponSpace"));
    }

    [Fact]
    public void A_tap_on_an_item_opens_its_stats_and_the_next_release_closes_them()
    {
        // The stats need a short wait to appear, while the tap at an empty point closes them with
        // no wait.
        Vector2 at = Item(2).GetPosition();
        Session.Tap(at.x, at.y);
        Session.Wait(0.2f);
        Assert.NotNull(Named("Information"));
        Assert.Equal("3", Text("InfoLevel"));

        Vector2 empty = EmptyPoint();
        Session.Tap(empty.x, empty.y);
        Assert.Null(Named("Information"));
    }

    [Fact]
    public void Selling_mode_toggles_and_a_tap_sells_an_item_for_ten_times_its_level_squared()
    {
        Session.Press("Sell");
        Assert.Equal("结束出售", Text("SellLabel"));
        Assert.NotNull(Named("Selling"));

        INode three = Item(2);
        Vector2 at = three.GetPosition();
        Session.Tap(at.x, at.y);
        Session.Wait(0.5f);
        // 10 × 3² = 90 is the whole balance, so the save holds no coins before the sale.
        Assert.Equal(90, UserData.Instance.Coin);
        Assert.Null(Item(2));
        Assert.Null(Grid.GetItemWithPosition(at, TabInventoryId.Weapons));
        Assert.Equal(new[] { 2, 2 }, UserData.Instance.weapon_items);
        Assert.Equal("2/4", Text("WeaponSpace"));

        Session.Press("Sell");
        Assert.Equal("装备出售", Text("SellLabel"));
        Assert.Null(Named("Selling"));

        // An item sold while another's stats are still opening: the next tap opens stats again.
        Vector2 first = Item(0).GetPosition(), second = Item(1).GetPosition();
        // Each tap is followed by SoldItem before any frame runs; the checks below show that no
        // stats panel is left open afterwards and that a later tap still opens one.
        Session.Tap(first.x, first.y);
        Find<UIInventory>().SoldItem(); // the Sell button, with no frame between
        Session.Tap(second.x, second.y);
        Find<UIInventory>().SoldItem();
        Session.Wait(0.5f);
        Assert.Null(Named("Information"));
        Session.Tap(first.x, first.y);
        Session.Wait(0.2f);
        Assert.NotNull(Named("Information"));
    }

    [Fact]
    public void Tab_buttons_and_bag_slots_switch_tabs_and_each_tab_shows_its_count()
    {
        // Each press must open its tab and give only its own button the tab_active sprite; weapons
        // comes last, so the loop ends on the starting tab.
        var tabs = new[] { ("TabArmor", TabInventoryId.Armor), ("TabShield", TabInventoryId.Shield),
            ("TabTrinket", TabInventoryId.Trinket), ("TabWeapons", TabInventoryId.Weapons) };
        void AssertTab(TabInventoryId tab)
        {
            Assert.Equal(tab, Grid.GetTabId());
            foreach (var (button, id) in tabs)
                Assert.Equal(id == tab ? "tab_active" : "tab_inactive", Named(button).GetComponent<Image>().sprite.name);
        }
        foreach (var (button, tab) in tabs)
        {
            Session.Press(button);
            AssertTab(tab);
        }
        // (1, 0) is inside the shield bag slot, so a tap there opens the shield tab and swaps
        // which grid object exists.
        Session.Tap(1, 0);
        AssertTab(TabInventoryId.Shield);
        Assert.NotNull(Named("GridShield"));
        Assert.Null(Named("GridWeapons"));

        // The shield tab counts its unopened box as 1/4, and the trinket tab is full at 4/4.
        Assert.Equal(new[] { "3/4", "3/4", "1/4", "4/4" },
            new[] { Text("WeaponSpace"), Text("ArmorSpace"), Text("ShieldSpace"), Text("TrinketSpace") });

        // After a reload only the new panel follows the counts; the old one let go of its events.
        Text old_label = Named("WeaponSpace").GetComponent<Text>();
        LoadingManagerExtension.ExecuteLoading(SceneEnum.SceneId.Scene_Dev);
        Session.Wait(0.2f);
        DragItem(Item(0), Item(1).GetPosition());
        Assert.Equal("2/4", Text("WeaponSpace"));
        Assert.Equal("3/4", old_label.text);
    }

    [Fact]
    public void While_an_item_is_held_the_items_of_its_level_glow()
    {
        bool Glows(INode node) => node.transform.GetChild(0).gameObject.activeSelf;
        Vector2 from = Item(0).GetPosition();
        // Hold moves 0.3 units and keeps the press down, so the other level-2 item glows while the
        // level-3 item does not.
        Session.Hold(from.x, from.y, from.x + 0.3f, from.y);
        Assert.True(Glows(Item(1)));
        Assert.False(Glows(Item(2)));

        Session.Tap(from.x, from.y);
        Session.Wait(0.5f);
        Assert.False(Glows(Item(0)) || Glows(Item(1)) || Glows(Item(2)));

        // The worn level-1 weapon, held out of its bag slot.
        Session.Hold(-3, 0, -3, -4);
        Assert.Equal(1, Item(3).GetLevel());
        Assert.True(Glows(Item(3)));
        Assert.False(Glows(Item(0)));
    }

    [Fact]
    public void Inventory_queries_answer_for_the_open_tab()
    {
        // The weapons tab has a single same-level pair, the two level-2 items, so the result is
        // their two positions in index order.
        Assert.Equal(new Vector3[] { Item(0).GetPosition(), Item(1).GetPosition() },
            Grid.GetRandomPositionTwoItemInTabWithSameLevel());
        Assert.Contains(Grid.GetPositionAnItem(), new Vector3[] { Item(0).GetPosition(), Item(1).GetPosition(), Item(2).GetPosition() });
        Assert.True(Grid.IsTabHaveItem());
        Assert.False(Grid.IsTabFullItem());
        Assert.Null(Grid.GetEquipments(3, TabInventoryId.Weapons));

        Session.Press("TabTrinket");
        Assert.True(Grid.IsTabFullItem());

        Session.Press("TabShield");
        Assert.False(Grid.IsTabHaveItem()); // a box is no item
        // With no item in the tab, GetPositionAnItem returns the Vector3Null sentinel and the pair
        // query returns null.
        Assert.Equal(Vector.Vector3Null, Grid.GetPositionAnItem());
        Assert.Null(Grid.GetRandomPositionTwoItemInTabWithSameLevel());
        Grid.ForceUnboxInTab();
        Assert.True(Grid.IsTabHaveItem());
        Assert.Null(Find<GiftBox>());
        Assert.Equal(1, Contains.Inventory_shield_quantity);
    }

    [Fact]
    public void GetLevelByGame_takes_the_best_base_and_lowers_it_by_band()
    {
        void AssertLevels(int worn, int min, int max)
        {
            UserData.Instance.trinket_equipment_char_level = worn; // the trinket items are level 1
            // The result can vary between calls, so each worn level is checked over 30 calls
            // against its range.
            for (int i = 0; i < 30; i++) Assert.InRange(Grid.GetLevelByGame(TabInventoryId.Trinket), min, max);
        }
        // Bases up to 4 give 1; from 12 up, each band lowers the base more: 12 → 7, 17 → 11, 22 →
        // 15 and 27 → 19, that is minus 5, 6, 7 and 8, each with a possible +1.
        AssertLevels(0, 1, 1);
        AssertLevels(3, 1, 1);
        AssertLevels(4, 1, 1);
        AssertLevels(12, 7, 8);
        AssertLevels(17, 11, 12);
        AssertLevels(22, 15, 16);
        AssertLevels(27, 19, 20);
        // Nothing worn: the best armor item (30, not the last, 12) is the base.
        Assert.InRange(Grid.GetLevelByGame(TabInventoryId.Armor), 22, 23);
    }

    [Fact]
    public void A_bag_slot_is_hit_strictly_inside_its_box_and_missed_on_the_edge()
    {
        UIMid mid = Find<UIMid>();
        // Slot centres sit at y = 0 and x = -3, -1, 1 and 3, in the order weapons, armor, shield,
        // trinket.
        var slots = new[] { (-3f, TabInventoryId.Weapons), (-1f, TabInventoryId.Armor), (1f, TabInventoryId.Shield), (3f, TabInventoryId.Trinket) };
        foreach (var (x, tab) in slots)
        {
            // A corner point 0.79 off on both axes still hits, so the area is a square; exactly
            // 0.8 off on any one side misses, so the edge is excluded.
            Assert.True(mid.IsTouchBagEquipment(tab, new Vector3(x + 0.79f, -0.79f)));
            Assert.False(mid.IsTouchBagEquipment(tab, new Vector3(x + 0.8f, 0)));
            Assert.False(mid.IsTouchBagEquipment(tab, new Vector3(x - 0.8f, 0)));
            Assert.False(mid.IsTouchBagEquipment(tab, new Vector3(x, 0.8f)));
            Assert.False(mid.IsTouchBagEquipment(tab, new Vector3(x, -0.8f)));
        }
    }

    [Fact]
    public void Crafting_stocks_up_to_the_cap_with_the_extra_slots_and_stops_there()
    {
        // The cap is the configured maximum plus Contains.craft_slot_added, and the test pins it
        // at 6 to match the "/6" labels.
        int cap = GameConfig.Instance.maximum_item_craft + Contains.craft_slot_added;
        Assert.Equal(6, cap);
        Session.Wait(cap * GameConfig.Instance.max_time_craft);
        Assert.Equal("6/6", Text("CraftCount"));
        Session.Wait(2 * GameConfig.Instance.max_time_craft);
        Assert.Equal("6/6", Text("CraftCount"));

        // Taking one box frees a place, and one more craft period refills it to 6/6; the weapons
        // tab at 3/4 has room for the box.
        Session.Press("Craft");
        Assert.Equal("5/6", Text("CraftCount"));
        Session.Wait(GameConfig.Instance.max_time_craft);
        Assert.Equal("6/6", Text("CraftCount"));
    }
}
