/*
 * Runs a drag-and-drop merge inventory for four categories (weapons, armor, shield, trinket), each
 * holding a list of equipment icons and a list of boxes parented under that category's tab
 * container. Awake loads saved levels from UserData into both kinds of lists. Update then reads
 * the mouse: a press picks the node under the pointer in the active tab, a drag moves only that
 * node's renderer in LateUpdate, and the release chooses between showing item info, switching tab,
 * merging, swapping, dropping into free space, equipping onto the character, or sending the item
 * back. The Contains quantity counters rise in InstanceBox and InstanceEquipmentIcon and fall in
 * DecreaseCountInventory, and every full-tab check reads them. While a tween plays, is_ready is
 * false and all input is ignored until the tween's callback sets it again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Instance comes from the Singleton base, and the tween callbacks below read state through it.
/// Those callbacks read fields such as is_from_inventory when they fire, not when the drop
/// happened. They still see the drop's values because Update and LateUpdate return at once while
/// is_ready is false, so nothing can overwrite those fields in between.
/// </summary>
public class Inventory : Singleton<Inventory>
{
    [Header("GRID")]
    [SerializeField] private float half_width_item_grid;
    /// <summary>
    /// Half the height of one node's hit box, used only by the hit tests in GetItemWithPosition.
    /// </summary>
    [SerializeField] private float half_height_item_grid;

    [Header("REGION")]
    [SerializeField] private Transform transform_region_top_left;
    [SerializeField] private Transform transform_region_bottom_right;

    [Header("Config")]
    [SerializeField] private Camera camera;

    [Header("Weapon")]
    [SerializeField] private Transform transform_tab_weapon;

    [Header("Armor")]
    [SerializeField] private Transform transform_tab_armor;

    [Header("Shield")]
    [SerializeField] private Transform transform_tab_shield;

    [Header("Trinket")]
    [SerializeField] private Transform transform_tab_trinket;

    [Header("Data")]
    [SerializeField] private EquipmentIcon weapon_icons;
    [SerializeField] private EquipmentIcon armor_icons;
    [SerializeField] private EquipmentIcon shield_icons;
    [SerializeField] private EquipmentIcon trinket_icons;

    [Header("Script")]
    [SerializeField] private UIMid _UiMid;
    /// <summary>
    /// Tab bar UI, kept in step with SwitchTab whenever a bag press changes category.
    /// </summary>
    [SerializeField] private UIInventory _UiInventory;

    /// <summary>
    /// Container of the visible tab; SwitchTab hides it before swapping in another one.
    /// </summary>
    private Transform transform_tab;
    /// <summary>
    /// Raised by Update on every frame a node is held and cleared by LateUpdate after it moves the
    /// renderer.
    /// </summary>
    private bool is_update;
    /// <summary>
    /// Input gate: false while Init has not run or a merge, move or put animation is playing.
    /// </summary>
    private bool is_ready;
    /// <summary>
    /// True while a node is held, either picked from the grid on press or pulled off the character
    /// when a drag starts.
    /// </summary>
    private bool is_hold_equipment;
    /// <summary>
    /// True when the held node was picked from the grid. False when the press started on empty
    /// space, which includes a node pulled off a character bag. Release branches use it to decide
    /// whether a displaced item goes back to the grid or onto the character.
    /// </summary>
    private bool is_from_inventory;
    /// <summary>
    /// True from an accepted press until its release. A press on a busy node never sets it, so that
    /// release is ignored.
    /// </summary>
    private bool is_touch_begin;
    /// <summary>
    /// Set once the pointer has moved at least 0.1 world units from the press point, which turns a
    /// tap into a drag.
    /// </summary>
    private bool is_touch_drag;
    private TabInventoryId tab_inventory_id;

    /// <summary>
    /// Equipment icons per category, in the order they were added. Merge, swap and info checks tell
    /// two nodes apart by GetIndex.
    /// </summary>
    private List<INode> weapons;
    private List<INode> armor;
    private List<INode> shield;
    private List<INode> trinket;

    /// <summary>
    /// Boxes per category. They are hit-tested before icons but never merged or swapped, because
    /// InstanceBox marks them busy.
    /// </summary>
    private List<INode> weapons_box;
    private List<INode> armor_box;
    private List<INode> shield_box;
    private List<INode> trinket_box;

    /// <summary>
    /// Node being dragged. Some release branches clear it at once, others only in their tween
    /// callback.
    /// </summary>
    private INode hold_node;
    /// <summary>
    /// Node under the pointer at release, which can be the held node itself because hit tests use
    /// logical positions.
    /// </summary>
    private INode target_node;

    /// <summary>
    /// Reused for several things: the press point, then the release point, then the
    /// offset-corrected drop point, and in LateUpdate the renderer position while dragging.
    /// </summary>
    private Vector3 begin_position;
    private Vector3 drag_position;
    /// <summary>
    /// Pointer minus node position at press, so the node keeps its grab point instead of snapping
    /// its centre to the pointer. Example: press at (1.2, 0.5) on a node at (1.0, 0.4) gives (0.2,
    /// 0.1); a later drag to (3, 2) draws the node at (2.8, 1.9).
    /// </summary>
    private Vector3 offset_position;
    /// <summary>
    /// Corners of the area where items may be dropped and where new items spawn, in world units;
    /// top-left has the larger y.
    /// </summary>
    private Vector3 position_region_top_left;
    private Vector3 position_region_bottom_right;
    private bool is_touch_item_equipment;

    /// <summary>
    /// Last icon that JudgeIsName matched to the held node's position; it keeps its old value when
    /// nothing matches.
    /// </summary>
    public INode targetGameObj;

    /// <summary>
    /// Level of the held node, or -1 when nothing is held. Set on press or pull-out and reset at
    /// every handled release.
    /// </summary>
    public int hold_level = -1;
    
    
    /// <summary>
    /// Order matters. Init must create the lists, zero the counters and compute the region before
    /// the loaders add nodes at random positions. SwitchTab runs last so the weapon container,
    /// hidden by Init, becomes the one shown. No old tab is hidden here, because transform_tab is
    /// still null.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Init();
        InitEquipment();
        InitBox();
        SwitchTab(TabInventoryId.Weapons);
    }

    /// <summary>
    /// Puts every piece of state back to a blank inventory. The counters start at 0 so that the
    /// loaders' increments leave them equal to the number of loaded items.
    /// </summary>
    private void Init()
    {
        tab_inventory_id = TabInventoryId.None;

        is_touch_begin = false;
        is_touch_drag = false;
        is_hold_equipment = false;
        is_from_inventory = false;

        weapons = new List<INode>();
        armor = new List<INode>();
        shield = new List<INode>();
        trinket = new List<INode>();

        weapons_box = new List<INode>();
        armor_box = new List<INode>();
        shield_box = new List<INode>();
        trinket_box = new List<INode>();

        hold_node = null;
        target_node = null;

        // All tab containers start hidden; only the one SwitchTab picks is shown again.
        transform_tab_weapon.gameObject.SetActive(false);
        transform_tab_trinket.gameObject.SetActive(false);
        transform_tab_shield.gameObject.SetActive(false);
        transform_tab_armor.gameObject.SetActive(false);

        Contains.Inventory_armor_quantity = 0;
        Contains.Inventory_trinket_quantity = 0;
        Contains.Inventory_shield_quantity = 0;
        Contains.Inventory_weapon_quantity = 0;

        position_region_top_left = transform_region_top_left.position;
        position_region_bottom_right = transform_region_bottom_right.position;

        // The region's x span is the visible width of the orthographic camera minus half a cell on
        // each side. Example: orthographicSize 5 and aspect 0.5 give a half-width of 2.5, so with
        // half_width_item_grid 0.4 the x range is -2.1 to 2.1. The y range stays at the two region
        // transforms.
        position_region_top_left.x = -camera.aspect * camera.orthographicSize + half_width_item_grid;
        position_region_bottom_right.x = camera.aspect * camera.orthographicSize - half_width_item_grid;

        is_ready = true;
    }

    /// <summary>
    /// Spawns one box at a random spot for each saved box level per category. Entries of 0 or less
    /// are skipped as empty slots. is_load true skips the intro effect and the save, since these
    /// boxes are already stored.
    /// </summary>
    private void InitBox()
    {
        List<int> weapon_list = UserData.Instance.GetBoxArrayLevel(TabInventoryId.Weapons);
        List<int> trinket_list = UserData.Instance.GetBoxArrayLevel(TabInventoryId.Trinket);
        List<int> shield_list = UserData.Instance.GetBoxArrayLevel(TabInventoryId.Shield);
        List<int> armor_list = UserData.Instance.GetBoxArrayLevel(TabInventoryId.Armor);

        for (int i = 0; i < weapon_list.Count; ++i)
        {
            int level = weapon_list[i];
            if (level > 0)
            {
                InstanceBox(level, TabInventoryId.Weapons, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < trinket_list.Count; ++i)
        {
            int level = trinket_list[i];
            if (level > 0)
            {
                InstanceBox(level, TabInventoryId.Trinket, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < shield_list.Count; ++i)
        {
            int level = shield_list[i];
            if (level > 0)
            {
                InstanceBox(level, TabInventoryId.Shield, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < armor_list.Count; ++i)
        {
            int level = armor_list[i];
            if (level > 0)
            {
                InstanceBox(level, TabInventoryId.Armor, GetRandomPosition(), true);
            }
        }
        
        //refresh couting item in inventory
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Shield);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Armor);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Weapons);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Trinket);
    }

    /// <summary>
    /// Same as InitBox but for equipment icons. Awake calls it first, so icons exist before boxes.
    /// Each spawned icon raises its category counter by one.
    /// </summary>
    private void InitEquipment()
    {
        List<int> weapon_list = UserData.Instance.GetEquipmentArrayLevel(TabInventoryId.Weapons);
        List<int> trinket_list = UserData.Instance.GetEquipmentArrayLevel(TabInventoryId.Trinket);
        List<int> shield_list = UserData.Instance.GetEquipmentArrayLevel(TabInventoryId.Shield);
        List<int> armor_list = UserData.Instance.GetEquipmentArrayLevel(TabInventoryId.Armor);

        for (int i = 0; i < weapon_list.Count; ++i)
        {
            int level = weapon_list[i];
            if (level > 0)
            {
                InstanceEquipmentIcon(level, TabInventoryId.Weapons, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < trinket_list.Count; ++i)
        {
            int level = trinket_list[i];
            if (level > 0)
            {
                InstanceEquipmentIcon(level, TabInventoryId.Trinket, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < shield_list.Count; ++i)
        {
            int level = shield_list[i];
            if (level > 0)
            {
                InstanceEquipmentIcon(level, TabInventoryId.Shield, GetRandomPosition(), true);
            }
        }
        for (int i = 0; i < armor_list.Count; ++i)
        {
            int level = armor_list[i];
            if (level > 0)
            {
                InstanceEquipmentIcon(level, TabInventoryId.Armor, GetRandomPosition(), true);
            }
        }
        
        //refresh couting item in inventory
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Shield);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Armor);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Weapons);
        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, TabInventoryId.Trinket);
    }

    /// <summary>
    /// Scans the active tab's icon list for the first icon whose position matches the held node's
    /// position and stores it in targetGameObj. Because a held icon is in that list, the match is
    /// usually the held icon itself, or an earlier icon sitting on exactly the same spot. A tab of
    /// None, or no match, leaves targetGameObj unchanged. Callers must make sure hold_node is not
    /// null.
    /// </summary>
    private void JudgeIsName()
    {
        switch(tab_inventory_id)
        {
            case TabInventoryId.Weapons:

                Vector2 hold_position_weapons = hold_node.GetPosition();
                for (var i = 0; i < weapons.Count; i++)
                {
                    if (hold_position_weapons.Equals(weapons[i].GetPosition()))
                    {
                        targetGameObj = weapons[i];
                        return;
                    }
                }

                break;
            case TabInventoryId.Armor:

                Vector2 hold_position_armor = hold_node.GetPosition();
                for (var i = 0; i < armor.Count; i++)
                {
                    if (hold_position_armor.Equals(armor[i].GetPosition()))
                    {
                        targetGameObj = armor[i];
                        return;
                    }
                }

                break;
            case TabInventoryId.Shield:

                Vector2 hold_position_shield = hold_node.GetPosition();
                for (var i = 0; i < shield.Count; i++)
                {
                    if (hold_position_shield.Equals(shield[i].GetPosition()))
                    {
                        targetGameObj = shield[i];
                        return;
                    }
                }

                break;
            case TabInventoryId.Trinket:

                Vector2 hold_position_trinket = hold_node.GetPosition();
                for (var i = 0; i < trinket.Count; i++)
                {
                    if (hold_position_trinket.Equals(trinket[i].GetPosition()))
                    {
                        targetGameObj = trinket[i];
                        return;
                    }
                }

                break;
        }
    }

    
    
    /// <summary>
    /// Runs input in three phases each frame: press, release, then hold. The hold phase also runs
    /// on the press frame, but then its distance is 0 and it returns before marking a drag.
    /// </summary>
    private void Update()
    {
        if (!is_ready) return;
        
        // A new press is taken only when no press is in progress. While a dialog is open, nothing
        // is picked, but the tutorial tap below is still posted.
        if (!is_touch_begin && Input.GetMouseButtonDown(0))
        {
            if (!Dialog.IsEnabled)
            {
                begin_position = ConvertScreenTouchToPoint();
                begin_position.z = 0;

                // Hit test in the active tab only, boxes before icons.
                hold_node = GetItemWithPosition(begin_position, tab_inventory_id);
                if (hold_node != null)
                {
                    //rung item neu bi busy
                    if (hold_node.IsBusy())
                    {
                        // A busy node only gets a TouchBusy reaction. Returning here skips setting
                        // is_touch_begin, the tutorial post and the rest of the frame, so the
                        // matching release does nothing.
                        hold_node.TouchBusy();
                        return;
                    }
                    offset_position = hold_node.GetPosition();
                    offset_position.x = begin_position.x - offset_position.x;
                    offset_position.y = begin_position.y - offset_position.y;
                    is_hold_equipment = true;
                    is_from_inventory = true;
                    hold_level = hold_node.GetLevel();
                }
                else
                {
                    // A press on empty space can still matter: the release may switch tab, or a
                    // drag may pull an item off a character bag at that point.
                    offset_position = Vector3.zero;
                    is_hold_equipment = false;
                    is_from_inventory = false;
                }

                is_touch_begin = true;
            }

            TutorialManagerExtension.PostTapAnyWhere();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (is_touch_begin)
            {
                // Release point. target_node comes from hit testing it before the offset is
                // removed, so the target is whatever lies under the pointer itself.
                begin_position = ConvertScreenTouchToPoint();
                begin_position.z = 0;

                target_node = GetItemWithPosition(begin_position, tab_inventory_id);

                // Shifted by the grab offset, this becomes where the held node's centre would
                // land. The empty-spot, bag and tab checks below all use this shifted point.
                begin_position.x = begin_position.x - offset_position.x;
                begin_position.y = begin_position.y - offset_position.y;


                // Tap on a node: no drag happened and the release hit the same node as the press.
                // This works because dragging never moves a node's logical position, so the
                // release over the origin finds the same node again.
                if (!is_touch_drag && target_node != null && hold_node != null &&
                    hold_node.GetIndex() == target_node.GetIndex())
                {
                    JudgeIsName();

                    // Info opens only when the panel is not already showing. When the IsOnSold
                    // preference is 1, the UIMessage console is shown in place of the info panel.
                    if (!MessageExtension.IsEnabledInformationEquipment())
                        if (PlayerPrefs.GetInt("IsOnSold", 0).Equals(1))
                        {
                            Singleton<UIMessage>.Instance.Console();
                        }
                        else
                            MessageExtension.DisplayMessage(target_node.GetIcon(),
                                target_node.GetLevel(),
                                Helper.GetTextDescriptionAbility(target_node.GetAbility()),
                                target_node.GetBlockChange(),
                                target_node.GetDef(), target_node.GetMinDamage(), target_node.GetMaxDamage(),
                                target_node.GetHp());
                }
                else if (!is_hold_equipment)
                {
                    // Nothing was held, so the release can only be a tap on a character bag. The
                    // offset is zero in this case, so the raw release point is tested. A bag hit
                    // switches both this inventory and the tab bar.
                    TabInventoryId new_tab = _UiMid.GetBagInventoryId(begin_position);
                    {
                        if (new_tab != TabInventoryId.None)
                        {
                            SwitchTab(new_tab);
                            _UiInventory.SwitchTab(new_tab);
                            SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
                        }
                    }
                }
                else if (
                    target_node != null &&
                    !target_node.IsBusy() &&
                    hold_node.GetIndex() != target_node.GetIndex())
                {
                    int target_level = target_node.GetLevel();
                    // This local hides the field of the same name; the merge callback captures
                    // this local, the level before the merge.
                    int hold_level = hold_node.GetLevel();
                    int hold_index = hold_node.GetIndex();
                    int target_index = target_node.GetIndex();

                    if (target_level == hold_level && hold_index != target_index)
                    {
                        // Get max level
                        bool is_max_level = true;
                        switch (tab_inventory_id)
                        {
                            case TabInventoryId.Armor:
                                if (target_level <
                                    GameConfig.Instance.max_armor_level)
                                {
                                    is_max_level = false;
                                }

                                break;
                            case TabInventoryId.Trinket:
                                if (target_level <
                                    GameConfig.Instance.max_trinket_level)
                                {
                                    is_max_level = false;
                                }

                                break;
                            case TabInventoryId.Shield:
                                if (target_level <
                                    GameConfig.Instance.max_shield_level)
                                {
                                    is_max_level = false;
                                }

                                break;
                            case TabInventoryId.Weapons:
                                if (target_level <
                                    GameConfig.Instance.max_weapons_level)
                                {
                                    is_max_level = false;
                                }

                                break;
                        }

                        Vector2 position_hold = hold_node.GetPosition();
                        Vector2 position_target = target_node.GetPosition();

                        // Merge of two equal items into one item a level higher. Input is locked
                        // until the pop tween after FxMergeTwo ends.
                        if (!is_max_level)
                        {
                            is_ready = false;

                            Helper.FxMergeTwo(position_target, hold_node.transform, target_node.transform, () =>
                            {
                                // The scene may be torn down while the animation plays; without
                                // this check the callback would reach into a destroyed singleton.
                                if (Instance == null)
                                {
                                    return;
                                }

                                // The held node is removed from its list and from the saved
                                // equipment before it goes back to the pool, so no list keeps a
                                // pooled node.
                                Instance.RemoveItemInTab(Instance.hold_node, tab_inventory_id);
                                Transform transform_target = Instance.target_node.transform;
                                Instance.hold_node.ReturnToPools();
                                Instance.hold_node = null;

                                // The surviving node pops from scale 0 back to 1 over 0.1 s with
                                // OutBack. Input reopens only when that pop finishes.
                                transform_target.localScale = Vector3.zero;
                                transform_target
                                    .DOScale(1.0f, 0.1f)
                                    .SetEase(Ease.OutBack)
                                    .OnComplete(delegate
                                    {
                                        Instance.is_ready = true;
                                    });

                                // The level is read before Init re-initialises the node. Example:
                                // two level-3 swords become one level-4 sword, UpdateEquipment(3,
                                // 4) updates the save, and the counter drops by one, for instance
                                // from 7 to 6.
                                int target_new_level = Instance.target_node.GetLevel() + 1;
                                Instance.target_node.Init(target_new_level);
                                Instance.target_node.SetPosition(position_target);
                                Instance.target_node.SetRendererPosition(position_target);
                                Instance.target_node = null;

                                UserData.Instance.UpdateEquipment(hold_level, target_new_level, tab_inventory_id);

                                DecreaseCountInventory(tab_inventory_id);
                                ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, tab_inventory_id);
                                GameManager.Instance.InitFx(PoolEnums.PoolFxId.fx_merge, position_target);
                                SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Merge);
                            });
                        }
                        else
                        {
                            // At max level the merge is refused and the held node animates back to
                            // its logical position. An item that came from the grid snaps back
                            // there. An item pulled off the character goes back onto the character
                            // and leaves the grid count.
                            MessageExtension.DisplayMessage(AppLanguages.Text_max_level_item);

                            is_ready = false;
                            Helper.FxMoveNode(position_hold, hold_node.transform, () =>
                            {
                                Instance.is_ready = true;

                                if (is_from_inventory)
                                {
                                    Instance.hold_node.SetPosition(position_hold);
                                    Instance.hold_node.SetRendererPosition(position_hold);
                                }
                                else
                                {
                                    Instance.RemoveItemInTab(Instance.hold_node, Instance.tab_inventory_id);
                                    Instance.hold_node.ReturnToPools();
                                    Instance._UiMid.SetEquipment(Instance.tab_inventory_id,
                                        Instance.hold_node.GetLevel());
                                    Player player = GameManager.Instance.GetPlayer();
                                    if (player != null)
                                    {
                                        player.AddData(Instance.tab_inventory_id, Instance.hold_node.GetLevel());
                                    }
                                }

                                // Only an item pulled off the character leaves the grid in this
                                // case. Its counter was raised when it was spawned at pull-out, so
                                // it is lowered again here.
                                if (is_from_inventory == false)
                                {
                                    Instance.DecreaseCountInventory(tab_inventory_id);

                                    ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount,
                                        tab_inventory_id);
                                }

                                Instance.hold_node = null;
                            });

                            target_node = null;
                        }
                    }
                    else
                    {
                        //đây là phần thay vị trí của item khi kéo thả
                        is_ready = false;
                        Vector2 position_hold = hold_node.GetPosition();
                        Vector2 position_target = target_node.GetPosition();
                        hold_node.SetPosition(position_target);
                        hold_node.SetRendererPosition(position_target);
                        hold_node = null;


                        // The held node was already moved and cleared, so this callback works only
                        // through target_node, which it clears at the end.
                        Helper.FxMoveNode(position_hold, target_node.transform, () =>
                        {
                            if (Instance == null)
                            {
                                return;
                            }

                            // When the held item came from the grid, the target just takes its old
                            // place. When the held item was pulled off the character, the
                            // displaced target is equipped on the character instead, so the grid
                            // loses one item and its counter falls.
                            if (is_from_inventory)
                            {
                                Instance.target_node.SetPosition(position_hold);
                                Instance.target_node.SetRendererPosition(position_hold);
                            }
                            else
                            {
                                Instance.RemoveItemInTab(Instance.target_node, Instance.tab_inventory_id);
                                Instance.target_node.ReturnToPools();
                                Instance._UiMid.SetEquipment(Instance.tab_inventory_id,
                                    Instance.target_node.GetLevel());
                                Player player = GameManager.Instance.GetPlayer();
                                if (player != null)
                                {
                                    player.AddData(Instance.tab_inventory_id, Instance.target_node.GetLevel());
                                }
                            }

                            if (is_from_inventory == false)
                            {
                                Instance.DecreaseCountInventory(tab_inventory_id);

                                ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount,
                                    tab_inventory_id);
                            }

                            Instance.target_node = null;
                            Instance.is_ready = true;
                        });
                    }
                }
                else if (IsPositionInRangeGrid(begin_position) && target_node == null) //day la chuc nang dat item vao o trong inventory
                {
                    is_ready = false;
                    hold_node.SetPosition(begin_position);
                    hold_node.SetRendererPosition(begin_position);

                    Helper.FxPutNode(hold_node.transform, () =>
                    {
                        Instance.is_ready = true;
                    });

                    // An item pulled off the character was already counted when it was spawned, so
                    // the count only needs to be shown again.
                    if (!is_from_inventory)
                    {
                        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, tab_inventory_id);
                    }

                    Instance.hold_node = null;
                }
                //vị trí này là băt đầu trang bị item vào bảng nhân vật
                else if (_UiMid.IsTouchBagEquipment(tab_inventory_id, begin_position))
                {
                    // The level is read before the node is returned to the pool and cleared.
                    var temp_level = hold_node.GetLevel();
                    RemoveItemInTab(hold_node, tab_inventory_id);
                    hold_node.ReturnToPools();
                    hold_node = null;

                    int level = _UiMid.GetLevelEquipment(tab_inventory_id);
                    if (level > 0)
                    {
                        InstanceEquipmentIcon(level, tab_inventory_id, GetRandomPosition(), false);
                    }

                    _UiMid.SetEquipment(tab_inventory_id, temp_level);

                    Player player = GameManager.Instance.GetPlayer();
                    if (player != null)
                    {
                        player.AddData(Instance.tab_inventory_id, temp_level);
                    }


                    DecreaseCountInventory(tab_inventory_id);

                    //stask counting item in inventory
                    ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, tab_inventory_id);

                    SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Wear_Equipment);
                }
                else if (is_from_inventory)
                {
                    is_ready = false;

                    Vector2 position = hold_node.GetPosition();

                    Helper.FxMoveNode(position, hold_node.transform, () =>
                    {
                        Instance.is_ready = true;
                        Instance.hold_node.SetPosition(position);
                        Instance.hold_node.SetRendererPosition(position);
                        Instance.hold_node = null;
                    });
                }
                else
                {
                    // Item pulled off the character and dropped nowhere useful flies back to its
                    // bag and is equipped again. It is removed from the list and counted out now,
                    // before the flight starts.
                    is_ready = false;
                    RemoveItemInTab(hold_node, tab_inventory_id);
                    Helper.FxMoveNode(_UiMid.GetBagPosition(tab_inventory_id), hold_node.transform,
                        () =>
                        {
                            Instance.is_ready = true;

                            Instance.hold_node.ReturnToPools();
                            Instance._UiMid.SetEquipment(Instance.tab_inventory_id,
                                Instance.hold_node.GetLevel());
                            Player player = GameManager.Instance.GetPlayer();
                            if (player != null)
                            {
                                player.AddData(Instance.tab_inventory_id, Instance.hold_node.GetLevel());
                            }

                            Instance.hold_node = null;
                        });

                    DecreaseCountInventory(tab_inventory_id);
                    ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, tab_inventory_id);
                }

                // Press state is reset whatever branch ran. hold_node may stay set until a pending
                // tween callback clears it.
                is_touch_begin = false;
                is_touch_drag = false;
                is_hold_equipment = false;
                this.hold_level = -1;
            }

            // Any release closes an open info panel.
            if (MessageExtension.IsEnabledInformationEquipment())
            {
                MessageExtension.CloseMessage();
            }
        }

        //truong hợp được nhấp giữ click chuột
        if (is_touch_begin)
        {
            // Hold phase: only the pointer position is tracked here; the node itself moves in
            // LateUpdate.
            drag_position = ConvertScreenTouchToPoint();
            drag_position.z = 0;

            //Only when drag, maybe click 2020-12-27
            if (!is_touch_drag)
            {
                // Moves under 0.1 world units still count as a tap. Example: a 0.05 jitter between
                // press and release still opens item info.
                if (Vector2.Distance(begin_position, drag_position) < 0.1f)
                {
                    return;
                }

                is_touch_drag = true;
                // Dragging from a bag on the character with nothing held pulls out the equipped
                // item. A new icon is spawned at the character's current level for that category,
                // and the slot and player are set to level 0. An empty slot (level 0) gives nothing.
                if (!is_hold_equipment)
                {
                    TabInventoryId new_tab = _UiMid.GetBagInventoryId(begin_position);
                    if (new_tab == TabInventoryId.None)
                    {
                        return;
                    }

                    // The tab is switched first, so the spawned icon belongs to the visible tab
                    // and the release is handled in that category.
                    _UiInventory.SwitchTab(new_tab);
                    SwitchTab(new_tab);

                    int level = GameConfig.Instance.default_item_craft_level;
                    switch (new_tab)
                    {
                        case TabInventoryId.Armor:
                            level = UserData.Instance.armor_equipment_char_level;
                            break;
                        case TabInventoryId.Shield:
                            level = UserData.Instance.shield_equipment_char_level;
                            break;
                        case TabInventoryId.Trinket:
                            level = UserData.Instance.trinket_equipment_char_level;
                            break;
                        case TabInventoryId.Weapons:
                            level = UserData.Instance.weapon_equipment_char_level;
                            break;
                    }

                    if (level <= 0)
                    {
                        return;
                    }

                    // Spawned with is_load false, so it plays its intro effect, is saved as an
                    // equipment entry and raises the counter. The offset is zero after an empty
                    // press, so the icon sits centred under the pointer. The bag slot and the
                    // player drop to level 0 for this category.
                    hold_node = InstanceEquipmentIcon(level, new_tab, drag_position);
                    hold_node.SetPosition(drag_position);
                    hold_node.SetRendererPosition(drag_position);
                    _UiMid.SetEquipment(new_tab, 0);
                    Player player = GameManager.Instance.GetPlayer();
                    if (player != null)
                    {
                        player.AddData(Instance.tab_inventory_id, 0);
                    }

                    // is_from_inventory stays false from the press, which tells the release
                    // branches that this item came off the character.
                    is_hold_equipment = true;
                    hold_level = hold_node.GetLevel();
                }

                // The info panel is closed as soon as a drag starts.
                if (MessageExtension.IsEnabledInformationEquipment())
                {
                    MessageExtension.CloseMessage();
                }
            }

            if (is_hold_equipment)
            {
                is_update = true;
            }
        }
    }

    /// <summary>
    /// Runs after Update so the renderer follows the pointer read this frame. Only the renderer
    /// moves: the logical position stays at the original slot until a drop sets it. This is what
    /// lets a release over the origin hit the held node itself.
    /// </summary>
    private void LateUpdate()
    {
        if (!is_ready) return;
        //Update di chuyen vi tri cua item
        if (is_update)
        {
            begin_position.x = drag_position.x - offset_position.x;
            begin_position.y = drag_position.y - offset_position.y;

            if (hold_node != null)
            {
                hold_node.SetRendererPosition(begin_position);
            }

            is_update = false;
        }
    }

    //Giảm đi số lượng vật phẩm hiện tại trong kho
    public void DecreaseCountInventory(TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                Contains.Inventory_armor_quantity--;
                break;
            case TabInventoryId.Trinket:
                Contains.Inventory_trinket_quantity--;
                break;
            case TabInventoryId.Shield:
                Contains.Inventory_shield_quantity--;
                break;
            case TabInventoryId.Weapons:
                Contains.Inventory_weapon_quantity--;
                break;
        }
    }


    /// <summary>
    /// Spawns a box of the default craft level in the active tab. Returns false when the tab is
    /// full or is None. Full is at or past the cap (the base maximum plus the purchased extra): an
    /// item taken off the character goes into a full tab and passes it.
    /// </summary>
    public bool InstanceCraftItem()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Armor:
                if (Contains.Inventory_armor_quantity >=
                    GameConfig.Instance.max_armor_in_inventory + Contains.Inventory_armor_quantity_added)
                {
                    return false;
                }

                // InstanceBox raises the counter itself, so each successful call here adds exactly
                // one to the count.
                InstanceBox(GameConfig.Instance.default_item_craft_level, tab_inventory_id, GetRandomPosition());

                break;
            case TabInventoryId.Trinket:
                if (Contains.Inventory_trinket_quantity >=
                    GameConfig.Instance.max_trinket_in_inventory + Contains.Inventory_trinket_quantity_added)
                {
                    return false;
                }

                InstanceBox(GameConfig.Instance.default_item_craft_level, tab_inventory_id, GetRandomPosition());

                break;
            case TabInventoryId.Shield:
                if (Contains.Inventory_shield_quantity >=
                    GameConfig.Instance.max_shield_in_inventory + Contains.Inventory_shield_quantity_added)
                {
                    return false;
                }

                InstanceBox(GameConfig.Instance.default_item_craft_level, tab_inventory_id, GetRandomPosition());

                break;
            case TabInventoryId.Weapons:
                if (Contains.Inventory_weapon_quantity >=
                    GameConfig.Instance.max_weapons_in_inventory + Contains.Inventory_weapon_quantity_added)
                {
                    return false;
                }

                InstanceBox(GameConfig.Instance.default_item_craft_level, tab_inventory_id, GetRandomPosition());
                break;
            default:
                return false;
        }

        ActionExtension.PostActionEvent(ActionEnums.ActionID.RefreshInventoryCount, tab_inventory_id);
        return true;
    }

    /// <summary>
    /// Same cap test as InstanceCraftItem, but it shows the full-inventory message and returns
    /// true. Example: max 12 plus 3 bought gives full at 15. A tab of None returns false here,
    /// while IsTabFullItem treats None as full.
    /// </summary>
    public bool NoticeMaxEquipmentInInventory()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Armor:
                if (Contains.Inventory_armor_quantity >=
                    GameConfig.Instance.max_armor_in_inventory + Contains.Inventory_armor_quantity_added)
                {
                    MessageExtension.MessageFullInventory(TabInventoryId.Armor);
                    return true;
                }

                break;
            case TabInventoryId.Trinket:
                if (Contains.Inventory_trinket_quantity >=
                    GameConfig.Instance.max_trinket_in_inventory + Contains.Inventory_trinket_quantity_added)
                {
                    MessageExtension.MessageFullInventory(TabInventoryId.Trinket);
                    return true;
                }

                break;
            case TabInventoryId.Shield:
                if (Contains.Inventory_shield_quantity >=
                    GameConfig.Instance.max_shield_in_inventory + Contains.Inventory_shield_quantity_added)
                {
                    MessageExtension.MessageFullInventory(TabInventoryId.Shield);
                    return true;
                }

                break;
            case TabInventoryId.Weapons:
                if (Contains.Inventory_weapon_quantity >=
                    GameConfig.Instance.max_weapons_in_inventory + Contains.Inventory_weapon_quantity_added)
                {
                    MessageExtension.MessageFullInventory(TabInventoryId.Weapons);
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Takes a box from the pool. When the pool returns null it returns null with no count or list
    /// change. Otherwise it parents the box to its category container, raises that counter, and
    /// records the box in the list, and in the save when not loading. The box is marked busy, so
    /// presses on it only call TouchBusy and it can never be dragged or merged. It is activated
    /// only after its level and position are set.
    /// </summary>
    public INode InstanceBox(int level, TabInventoryId tab, Vector3 position, bool is_load = false)
    {
        Transform transform = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Box, false);
        if (transform == null)
        {
            return null;
        }

        switch (tab)
        {
            case TabInventoryId.Armor:
                transform.SetParent(transform_tab_armor);
                Contains.Inventory_armor_quantity++;
                break;
            case TabInventoryId.Trinket:
                transform.SetParent(transform_tab_trinket);
                Contains.Inventory_trinket_quantity++;
                break;
            case TabInventoryId.Shield:
                transform.SetParent(transform_tab_shield);
                Contains.Inventory_shield_quantity++;
                break;
            case TabInventoryId.Weapons:
                transform.SetParent(transform_tab_weapon);
                Contains.Inventory_weapon_quantity++;
                break;
        }

        // Objects from the Box pool must carry a GiftBox component, because that is what is
        // initialised here.
        GiftBox node = transform.GetComponent<GiftBox>();
        node.Init(level);
        node.SetPosition(position);
        node.SetRendererPosition(position);
        node.SetBusy(true);
        node.SetTab(tab);
        if (!is_load)
        {
            node.FxInit();
        }

        transform.gameObject.SetActive(true);
        SetBoxInTab(node, tab, is_load);

        return node;
    }

    /// <summary>
    /// Like InstanceBox, but it draws from the icon pool of the category and leaves the node not
    /// busy, so it can be dragged. A tab of None returns null before any pool is touched. is_load
    /// false plays the intro effect and saves the entry; true, during startup, does neither.
    /// </summary>
    public INode InstanceEquipmentIcon(int level, TabInventoryId id, Vector3 position, bool is_load = false)
    {
        Transform transform;

        switch (id)
        {
            case TabInventoryId.Armor:
                transform = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.ArmorIcon, false);
                break;
            case TabInventoryId.Trinket:
                transform = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.TrinketIcon, false);
                break;
            case TabInventoryId.Shield:
                transform = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.ShieldIcon, false);
                break;
            case TabInventoryId.Weapons:
                transform = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.WeaponIcon, false);
                break;
            default:
                return null;
        }

        if (transform == null)
        {
            return null;
        }

        switch (id)
        {
            case TabInventoryId.Armor:
                transform.SetParent(transform_tab_armor);
                Contains.Inventory_armor_quantity++;
                break;
            case TabInventoryId.Trinket:
                transform.SetParent(transform_tab_trinket);
                Contains.Inventory_trinket_quantity++;
                break;
            case TabInventoryId.Shield:
                transform.SetParent(transform_tab_shield);
                Contains.Inventory_shield_quantity++;
                break;
            case TabInventoryId.Weapons:
                transform.SetParent(transform_tab_weapon);
                Contains.Inventory_weapon_quantity++;
                break;
        }

        INode node = transform.GetComponent<INode>();
        node.Init(level);
        node.SetPosition(position);
        node.SetRendererPosition(position);
        node.SetBusy(false);
        if (!is_load)
        {
            node.FxInit();
        }

        transform.gameObject.SetActive(true);
        SetItemInTab(node, id, is_load);

        return node;
    }

    /// <summary>
    /// Removes the node from its icon list and one saved entry of its level. It changes neither the
    /// counter nor the pool, so callers decrement and pool the node themselves. Removing first
    /// keeps pooled nodes out of hit tests.
    /// </summary>
    public void RemoveItemInTab(INode item, TabInventoryId tab)
    {
        switch (tab)
        {
            case TabInventoryId.Armor:
                armor.Remove(item);
                break;
            case TabInventoryId.Trinket:
                trinket.Remove(item);
                break;
            case TabInventoryId.Shield:
                shield.Remove(item);
                break;
            case TabInventoryId.Weapons:
                weapons.Remove(item);
                break;
        }

        UserData.Instance.RemoveEquipment(item.GetLevel(), tab);
    }

    /// <summary>
    /// Box version of RemoveItemInTab: list and saved box entry only, no counter change.
    /// </summary>
    public void RemoveBoxInTab(INode item, TabInventoryId tab)
    {
        switch (tab)
        {
            case TabInventoryId.Armor:
                armor_box.Remove(item);
                break;
            case TabInventoryId.Shield:
                shield_box.Remove(item);
                break;
            case TabInventoryId.Trinket:
                trinket_box.Remove(item);
                break;
            case TabInventoryId.Weapons:
                weapons_box.Remove(item);
                break;
        }

        UserData.Instance.RemoveBox(item.GetLevel(), tab);
    }

    /// <summary>
    /// Adds a box to its category list. The save is written only when not loading, because loaded
    /// boxes are already stored and saving them again would duplicate them.
    /// </summary>
    public void SetBoxInTab(INode item, TabInventoryId tab, bool is_load)
    {
        switch (tab)
        {
            case TabInventoryId.Armor:
                armor_box.Add(item);
                break;
            case TabInventoryId.Shield:
                shield_box.Add(item);
                break;
            case TabInventoryId.Trinket:
                trinket_box.Add(item);
                break;
            case TabInventoryId.Weapons:
                weapons_box.Add(item);
                break;
        }

        if (!is_load)
        {
            UserData.Instance.SetBox(item.GetLevel(), tab);
        }
    }

    /// <summary>
    /// Adds an icon to its category list, saving it only when not loading, for the same reason as
    /// SetBoxInTab.
    /// </summary>
    public void SetItemInTab(INode item, TabInventoryId tab, bool is_load)
    {
        switch (tab)
        {
            case TabInventoryId.Armor:
                armor.Add(item);
                break;
            case TabInventoryId.Trinket:
                trinket.Add(item);
                break;
            case TabInventoryId.Shield:
                shield.Add(item);
                break;
            case TabInventoryId.Weapons:
                weapons.Add(item);
                break;
        }

        if (!is_load)
        {
            UserData.Instance.SetEquipment(item.GetLevel(), tab);
        }
    }

    /// <summary>
    /// None is ignored, leaving the current tab as it is. The old container is hidden only when the
    /// category really changes. The new one is then activated, so calling this with the current tab
    /// just makes sure it is visible.
    /// </summary>
    public void SwitchTab(TabInventoryId id)
    {
        if (id == TabInventoryId.None)
        {
            return;
        }

        if (transform_tab != null && tab_inventory_id != id)
        {
            transform_tab.gameObject.SetActive(false);
        }

        switch (id)
        {
            case TabInventoryId.Armor:
                transform_tab = transform_tab_armor;
                break;
            case TabInventoryId.Trinket:
                transform_tab = transform_tab_trinket;
                break;
            case TabInventoryId.Shield:
                transform_tab = transform_tab_shield;
                break;
            case TabInventoryId.Weapons:
                transform_tab = transform_tab_weapon;
                break;
        }

        tab_inventory_id = id;
        if (transform_tab != null)
        {
            if (!transform_tab.gameObject.activeSelf)
                transform_tab.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only fills an empty reference; an inspector-assigned panel is never replaced.
    /// </summary>
    public void SetUIEquipment(UIMid ui)
    {
        if (_UiMid == null)
        {
            _UiMid = ui;
        }
    }

    /// <summary>
    /// Returns the icon at that position in the category list, or null when the index is at or past
    /// the count or the tab is None.
    /// </summary>
    public INode GetEquipments(int index, TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                if (index < armor.Count)
                {
                    return armor[index];
                }

                break;
            case TabInventoryId.Trinket:
                if (index < trinket.Count)
                {
                    return trinket[index];
                }

                break;
            case TabInventoryId.Shield:
                if (index < shield.Count)
                {
                    return shield[index];
                }

                break;
            case TabInventoryId.Weapons:
                if (index < weapons.Count)
                {
                    return weapons[index];
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Returns the first node whose hit box holds the point, checking boxes before icons, so a box
    /// over an icon wins. It uses logical positions, not renderer positions. The bounds are strict.
    /// Example: half sizes 0.5 by 0.6 and a node at (1, 1) hit only for x in (0.5, 1.5) and y in
    /// (0.4, 1.6). Null entries are skipped, and None or no hit gives null.
    /// </summary>
    public INode GetItemWithPosition(Vector3 _position, TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                for (var i = 0; i < armor_box.Count; i++)
                {
                    var node = armor_box[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                for (var i = 0; i < armor.Count; i++)
                {
                    var node = armor[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                break;
            case TabInventoryId.Trinket:
                for (var i = 0; i < trinket_box.Count; i++)
                {
                    var node = trinket_box[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                for (var i = 0; i < trinket.Count; i++)
                {
                    var node = trinket[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                break;
            case TabInventoryId.Shield:
                for (var i = 0; i < shield_box.Count; i++)
                {
                    var node = shield_box[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                for (var i = 0; i < shield.Count; i++)
                {
                    var node = shield[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                break;
            case TabInventoryId.Weapons:
                //Tìm item trong rương 
                for (var i = 0; i < weapons_box.Count; i++)
                {
                    var node = weapons_box[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                for (var i = 0; i < weapons.Count; i++)
                {
                    var node = weapons[i];
                    if (node != null)
                    {
                        Vector2 position = node.GetPosition();
                        if (_position.x < position.x + half_width_item_grid &&
                            _position.x > position.x - half_width_item_grid &&
                            _position.y < position.y + half_height_item_grid &&
                            _position.y > position.y - half_height_item_grid)
                        {
                            return node;
                        }
                    }
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Strict test against the drop region. The y test expects the top-left corner to have the
    /// larger y.
    /// </summary>
    public bool IsPositionInRangeGrid(Vector3 position)
    {
        return position.x > position_region_top_left.x &&
               position.x < position_region_bottom_right.x &&
               position.y < position_region_top_left.y &&
               position.y > position_region_bottom_right.y;
    }

    /// <summary>
    /// Picks a point in the same region used for drops. It does not look for free space, so spawned
    /// nodes may overlap existing ones. z is 0 to match the zeroed pointer positions.
    /// </summary>
    public Vector3 GetRandomPosition()
    {
        return new Vector3(
            Random.Range(position_region_top_left.x, position_region_bottom_right.x),
            Random.Range(position_region_top_left.y, position_region_bottom_right.y),
            0);
    }

    /// <summary>
    /// Converts a screen point to world space with this camera; the resulting z is not zeroed here.
    /// </summary>
    public Vector3 ConvertTouchToPoint(Vector3 touch_position)
    {
        return camera.ScreenToWorldPoint(touch_position);
    }

    /// <summary>
    /// Same conversion for the current mouse position. The z depends on the camera, so every caller
    /// in Update sets z to 0 before hit testing.
    /// </summary>
    public Vector3 ConvertScreenTouchToPoint()
    {
        return camera.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// The icon sprite for a weapon of the given level, from the weapon icon table.
    /// </summary>
    public Sprite GetWeaponIcon(int _level)
    {
        return weapon_icons.GetIcon(_level);
    }

    public Sprite GetTrinketIcon(int _level)
    {
        return trinket_icons.GetIcon(_level);
    }

    public Sprite GetArmorIcon(int _level)
    {
        return armor_icons.GetIcon(_level);
    }

    public Sprite GetShieldIcon(int _level)
    {
        return shield_icons.GetIcon(_level);
    }

    /// <summary>
    /// Despite its name it is deterministic. It returns the positions of the first same-level pair
    /// of icons, scanning i then j after i. Example: levels [2, 5, 2] give the positions of entries
    /// 0 and 2. Boxes are not considered. It returns null when no pair exists or the tab is None.
    /// </summary>
    public Vector3[] GetRandomPositionTwoItemInTabWithSameLevel()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Armor:
                if (armor.Count > 1)
                {
                    for (var i = 0; i < armor.Count; i++)
                    {
                        INode node = armor[i];
                        for (var j = i + 1; j < armor.Count; j++)
                        {
                            INode node2 = armor[j];
                            if (node.GetLevel() == node2.GetLevel())
                            {
                                return new Vector3[]
                                {
                                    node.GetPosition(),
                                    node2.GetPosition()
                                };
                            }
                        }
                    }
                }

                break;
            case TabInventoryId.Shield:
                if (shield.Count > 1)
                {
                    for (var i = 0; i < shield.Count; i++)
                    {
                        INode node = shield[i];
                        for (var j = i + 1; j < shield.Count; j++)
                        {
                            INode node2 = shield[j];
                            if (node.GetLevel() == node2.GetLevel())
                            {
                                return new Vector3[]
                                {
                                    node.GetPosition(),
                                    node2.GetPosition()
                                };
                            }
                        }
                    }
                }

                break;
            case TabInventoryId.Trinket:
                if (trinket.Count > 1)
                {
                    for (var i = 0; i < trinket.Count; i++)
                    {
                        INode node = trinket[i];
                        for (var j = i + 1; j < trinket.Count; j++)
                        {
                            INode node2 = trinket[j];
                            if (node.GetLevel() == node2.GetLevel())
                            {
                                return new Vector3[]
                                {
                                    node.GetPosition(),
                                    node2.GetPosition()
                                };
                            }
                        }
                    }
                }

                break;
            case TabInventoryId.Weapons:
                if (weapons.Count > 1)
                {
                    for (var i = 0; i < weapons.Count; i++)
                    {
                        INode node = weapons[i];
                        for (var j = i + 1; j < weapons.Count; j++)
                        {
                            INode node2 = weapons[j];
                            if (node.GetLevel() == node2.GetLevel())
                            {
                                return new Vector3[]
                                {
                                    node.GetPosition(),
                                    node2.GetPosition()
                                };
                            }
                        }
                    }
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Calls TouchBusy on the first box of the active tab until the list is empty. The loop ends
    /// only if each TouchBusy call removes that box from this list.
    /// </summary>
    public void ForceUnboxInTab()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Weapons:
                while (weapons_box.Count > 0)
                {
                    weapons_box[0].TouchBusy();
                }

                break;
            case TabInventoryId.Armor:
                while (armor_box.Count > 0)
                {
                    armor_box[0].TouchBusy();
                }

                break;
            case TabInventoryId.Shield:
                while (shield_box.Count > 0)
                {
                    shield_box[0].TouchBusy();
                }

                break;
            case TabInventoryId.Trinket:
                while (trinket_box.Count > 0)
                {
                    trinket_box[0].TouchBusy();
                }

                break;
        }
    }

    public TabInventoryId GetTabId()
    {
        return tab_inventory_id;
    }

    /// <summary>
    /// Position of a random icon in the active tab; the int Random.Range excludes its upper bound,
    /// so the index is always valid. An empty tab or None returns Vector.Vector3Null.
    /// </summary>
    public Vector3 GetPositionAnItem()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Weapons:
                if (weapons.Count > 0)
                {
                    return weapons[UnityEngine.Random.Range(0, weapons.Count)].GetPosition();
                }

                break;
            case TabInventoryId.Armor:
                if (armor.Count > 0)
                {
                    return armor[UnityEngine.Random.Range(0, armor.Count)].GetPosition();
                }

                break;
            case TabInventoryId.Shield:
                if (shield.Count > 0)
                {
                    return shield[UnityEngine.Random.Range(0, shield.Count)].GetPosition();
                }

                break;
            case TabInventoryId.Trinket:
                if (trinket.Count > 0)
                {
                    return trinket[UnityEngine.Random.Range(0, trinket.Count)].GetPosition();
                }

                break;
        }

        return Vector.Vector3Null;
    }

    /// <summary>
    /// Same cap formula as InstanceCraftItem. A tab of None counts as full, so callers never spawn
    /// into it.
    /// </summary>
    public bool IsTabFullItem()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Armor:
                return Contains.Inventory_armor_quantity >= GameConfig.Instance.max_armor_in_inventory +
                    Contains.Inventory_armor_quantity_added;
            case TabInventoryId.Shield:
                return Contains.Inventory_shield_quantity >= GameConfig.Instance.max_shield_in_inventory +
                    Contains.Inventory_shield_quantity_added;
            case TabInventoryId.Trinket:
                return Contains.Inventory_trinket_quantity >= GameConfig.Instance.max_trinket_in_inventory +
                    Contains.Inventory_trinket_quantity_added;
            case TabInventoryId.Weapons:
                return Contains.Inventory_weapon_quantity >= GameConfig.Instance.max_weapons_in_inventory +
                    Contains.Inventory_weapon_quantity_added;
        }

        return true;
    }

    /// <summary>
    /// Counts only equipment icons, not boxes.
    /// </summary>
    public bool IsTabHaveItem()
    {
        switch (tab_inventory_id)
        {
            case TabInventoryId.Armor:
                return armor.Count > 0;
            case TabInventoryId.Shield:
                return shield.Count > 0;
            case TabInventoryId.Trinket:
                return trinket.Count > 0;
            case TabInventoryId.Weapons:
                return weapons.Count > 0;
        }

        return false;
    }

    /// <summary>
    /// Scratch fields for GetLevelByGame. temp points at the live category list, not a copy.
    /// </summary>
    private List<INode> temp;
    private int maxLevel;
    /// <summary>
    /// Finds the highest icon level in the category, raises it to the character's equipped level if
    /// that is higher, and keeps that as maxLevel. It then lowers the level by a band amount (8 at
    /// 25 and above, 7 at 20, 6 at 15, 5 at 10, else 4) with a floor of 1. When maxLevel is 5 or
    /// more, a 21-in-101 roll adds 1. Examples: 22 gives 15 or 16, 12 gives 7 or 8, 3 gives 1.
    /// </summary>
    public int GetLevelByGame(TabInventoryId tab)
    {
        Debug.Log("根据对应装备获取生成装备的等级");
        int _currentLevel = 0;

        switch (tab)
        {
            case TabInventoryId.Weapons:
                temp = weapons;
                break;
            case TabInventoryId.Armor:
                temp = armor;
                break;
            case TabInventoryId.Shield:
                temp = shield;
                break;
            case TabInventoryId.Trinket:
                temp = trinket;
                break;
            default:
                temp = new List<INode>();
                break;
        }

        if (temp.Count < 0)
            return 1;

        if (temp.Count > 0)
        {
            foreach (var item in temp)
            {
                _currentLevel = item.GetLevel() > _currentLevel ? item.GetLevel() : _currentLevel;
            }
        }

        // The equipped level counts as owned, so unequipping everything does not drop the result.
        switch (tab)
        {
            case TabInventoryId.Weapons:
                _currentLevel = _currentLevel < UserData.Instance.weapon_equipment_char_level
                    ? UserData.Instance.weapon_equipment_char_level
                    : _currentLevel;
                break;
            case TabInventoryId.Armor:
                _currentLevel = _currentLevel < UserData.Instance.armor_equipment_char_level
                    ? UserData.Instance.armor_equipment_char_level
                    : _currentLevel;
                break;
            case TabInventoryId.Shield:
                _currentLevel = _currentLevel < UserData.Instance.shield_equipment_char_level
                    ? UserData.Instance.shield_equipment_char_level
                    : _currentLevel;
                break;
            case TabInventoryId.Trinket:
                _currentLevel = _currentLevel < UserData.Instance.trinket_equipment_char_level
                    ? UserData.Instance.trinket_equipment_char_level
                    : _currentLevel;
                break;
            // Any other tab is fixed at level 1, which the bands then floor back to 1 with no
            // bonus roll.
            default:
                _currentLevel = 1;
                break;
        }

        maxLevel = _currentLevel;
        if (_currentLevel >= 25)
            _currentLevel -= 8;
        else if (_currentLevel >= 20)
            _currentLevel -= 7;
        else if (_currentLevel >= 15)
            _currentLevel -= 6;
        else if (_currentLevel >= 10)
            _currentLevel -= 5;
        else
            _currentLevel -= 4;
        
        if (_currentLevel <= 1)
        {
            _currentLevel = 1;
        }
        // Random.Range(0, 101) yields 0 to 100, so the roll of 20 or less succeeds on 21 of 101
        // values.
        if (maxLevel >= 5 && UnityEngine.Random.Range(0,101) <= 20)
        {
            _currentLevel = _currentLevel + 1;
        }

        return _currentLevel;
    }
}
