/*
 * Shows how full the weapon, armor, shield and trinket inventories are, highlights the selected
 * inventory tab and toggles a sell mode. Awake first sets every tab icon to the inactive sprite,
 * then subscribes to the RefreshInventoryCount and RefreshGear events and pulls the current slot
 * bonuses through RefreshGear. It then highlights Weapons and clears the stored sell flag.
 * RefreshGear copies a gear value into a Contains field and redraws the matching "count/capacity"
 * text through RefreshInventory. Tab presses go to Inventory.Instance first, then update the local
 * highlight.
 */
using static AudioEnums;

using static GearEnum;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#region Inventory
public class UIInventory : MonoBehaviour
{
    [SerializeField]
    private Image bg;
    #region ICON TAB

    [Header("Icon")]

    [SerializeField]
    private Sprite icon_tab_active;
    [SerializeField]
    private Sprite icon_tab_deactive;

    #endregion
    #region TAB

    [Header("Tab")]

    [SerializeField]
    private Image image_icon_armor;
    [SerializeField]
    private Image image_icon_weapons;
    [SerializeField]
    private Image image_icon_shield;
    [SerializeField]
    private Image image_icon_trinket;

    #endregion
    #region CRAFT

    [Header("Craft")]

    [SerializeField]
    private Text text_inventory_weapon_space;
    [SerializeField]
    private Text text_inventory_armor_space;
    [SerializeField]
    private Text text_inventory_shield_space;
    [SerializeField]
    private Text text_inventory_trinket_space;

    #endregion

    /// <summary>
    /// The tab image that currently has the active sprite. It is null until the first SwitchTab
    /// call, which is why SwitchTab checks it before resetting it.
    /// </summary>
    private Image image_icon_tab;

    /// <summary>
    /// Kept so that RemoveEvent passes the exact delegate instances that RegisterEvent subscribed.
    /// </summary>
    private System.Action<object> refresh_inventory_event, refresh_gear_event;

    [SerializeField] private Text text_Sold;

    [SerializeField] private GameObject soldTxtobj;

    /// <summary>
    /// World position of the armor tab icon, read from its RectTransform each time the property is
    /// used.
    /// </summary>
    public Vector3 GetArmorPosition { get => image_icon_armor.rectTransform.position; }

    #region BUILT IN
    private void Awake()
    {
        // InitTab must run before SwitchTab. It resets all four icons, while SwitchTab resets only
        // the tracked image, which is still null here.
        InitTab();
        RegisterEvent();

        SwitchTab(TabInventoryId.Weapons);
        // With the key removed, SoldItem's GetInt falls back to 0, so every Awake starts outside
        // sell mode and the next press enters it.
        PlayerPrefs.DeleteKey("IsOnSold");

        text_Sold.text = "装备出售";
        soldTxtobj.SetActive(false);
    }
    private void OnDestroy()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Toggles sell mode using the 0/1 flag stored under IsOnSold in PlayerPrefs. From 0 it writes
    /// 1, switches the label to its second string, tints bg with a fixed opaque color, shows
    /// soldTxtobj and returns. From 1 it writes 0 and restores the first label, a white tint and
    /// the hidden object. Two presses in a row leave everything as Awake set it.
    /// </summary>
    public void SoldItem()
    {
        if (PlayerPrefs.GetInt("IsOnSold",0) == 0)
        {
            PlayerPrefs.SetInt("IsOnSold", 1);
            text_Sold.text = "结束出售";
            bg.color = new Color(0.62352943f, 0.62352943f, 0.62352943f, 1f);
            soldTxtobj.SetActive(true);
            
            return;
        }

        PlayerPrefs.SetInt("IsOnSold", 0);
        text_Sold.text = "装备出售";
        bg.color = Color.white;

        soldTxtobj.SetActive(false);

    }

    #endregion
    #region EVENT
    public void RegisterEvent()
    {
        ActionEnums.ActionID.RefreshInventoryCount.RegisterActionEvent(refresh_inventory_event = delegate (object param)
        {
            RefreshInventory((TabInventoryId)param);
        });
        ActionEnums.ActionID.RefreshGear.RegisterActionEvent(refresh_gear_event = delegate (object param)
        {
            RefreshGear((int)param);
        });
        // Seeds the four capacity bonuses and the craft slot bonus before any event arrives, which
        // also draws all four capacity texts. The RaiseSlotCraft case looks up a UIBottom in the
        // scene, so one must exist when Awake runs.
        RefreshGear((int)GearId.IncreaseSlotWeapon);
        RefreshGear((int)GearId.IncreaseSlotArmor);
        RefreshGear((int)GearId.IncreaseSlotShield);
        RefreshGear((int)GearId.IncreaseSlotTrinket);
        RefreshGear((int)GearId.RaiseSlotCraft);
    }

    private void RemoveEvent()
    {
        ActionEnums.ActionID.RefreshInventoryCount.RemoveActionEvent(refresh_inventory_event);
        ActionEnums.ActionID.RefreshGear.RemoveActionEvent(refresh_gear_event);
    }
    #endregion
    #region REFRESH

    /// <summary>
    /// Redraws one category's text. None, or any other value, matches no case and changes nothing.
    /// </summary>
    private void RefreshInventory(TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Weapons:
                RefreshCraftWeaponInventory();
                break;
            case TabInventoryId.Armor:
                RefreshCraftArmorInventory();
                break;
            case TabInventoryId.Shield:
                RefreshCraftShieldInventory();
                break;
            case TabInventoryId.Trinket:
                RefreshCraftTrinketInventory();
                break;
        }
    }

    /// <summary>
    /// Each slot case stores the UserData gear value, truncated by the int cast, in the matching
    /// Contains bonus field and redraws that category. RaiseSlotCraft stores its value and asks
    /// UIBottom to redraw instead. Unlisted gear ids are ignored.
    /// </summary>
    private void RefreshGear(int gear_id)
    {
        switch ((GearId)gear_id)
        {
            case GearId.IncreaseSlotWeapon:
                Contains.Inventory_weapon_quantity_added = (int)UserData.Instance.GetValueGear(gear_id);
                RefreshInventory(TabInventoryId.Weapons);
                break;
            case GearId.IncreaseSlotArmor:
                Contains.Inventory_armor_quantity_added = (int)UserData.Instance.GetValueGear(gear_id);
                RefreshInventory(TabInventoryId.Armor);
                break;
            case GearId.IncreaseSlotShield:
                Contains.Inventory_shield_quantity_added = (int)UserData.Instance.GetValueGear(gear_id);
                RefreshInventory(TabInventoryId.Shield);
                break;
            case GearId.IncreaseSlotTrinket:
                Contains.Inventory_trinket_quantity_added = (int)UserData.Instance.GetValueGear(gear_id);
                RefreshInventory(TabInventoryId.Trinket);
                break;
            case GearId.RaiseSlotCraft:
                Contains.craft_slot_added = (int)UserData.Instance.GetValueGear(gear_id);
                FindObjectOfType<UIBottom>().RefreshCraftInfor();
                break;
        }
    }

    /// <summary>
    /// Shows the current count over base capacity plus bonus. For example, 12 weapons with
    /// max_weapons_in_inventory 20 and a bonus of 5 gives "12/25".
    /// </summary>
    public void RefreshCraftWeaponInventory()
    {
        text_inventory_weapon_space.text = $"{Contains.Inventory_weapon_quantity}/{GameConfig.Instance.max_weapons_in_inventory + Contains.Inventory_weapon_quantity_added}";
    }
    public void RefreshCraftArmorInventory()
    {
        text_inventory_armor_space.text = $"{Contains.Inventory_armor_quantity}/{GameConfig.Instance.max_armor_in_inventory + Contains.Inventory_armor_quantity_added}";
    }
    public void RefreshCraftShieldInventory()
    {
        text_inventory_shield_space.text = $"{Contains.Inventory_shield_quantity}/{GameConfig.Instance.max_shield_in_inventory + Contains.Inventory_shield_quantity_added}";
    }
    public void RefreshCraftTrinketInventory()
    {
        text_inventory_trinket_space.text = $"{Contains.Inventory_trinket_quantity}/{GameConfig.Instance.max_trinket_in_inventory + Contains.Inventory_trinket_quantity_added}";
    }
    #endregion
    #region TAB
    private void InitTab()
    {
        image_icon_armor.sprite = icon_tab_deactive;
        image_icon_trinket.sprite = icon_tab_deactive;
        image_icon_shield.sprite = icon_tab_deactive;
        image_icon_weapons.sprite = icon_tab_deactive;
    }
    /// <summary>
    /// Moves the highlight: the previously tracked image goes inactive, then the image for id is
    /// tracked and made active.
    /// </summary>
    public void SwitchTab(TabInventoryId id)
    {
        // None leaves the current highlight as it is.
        if (id == TabInventoryId.None)
        {
            return;
        }
        if (image_icon_tab != null)
        {
            image_icon_tab.sprite = icon_tab_deactive;
        }
        // An id outside these four cases leaves image_icon_tab unchanged, so that image is
        // deactivated and then reactivated.
        switch (id)
        {
            case TabInventoryId.Armor:
                image_icon_tab = image_icon_armor;
                break;
            case TabInventoryId.Trinket:
                image_icon_tab = image_icon_trinket;
                break;
            case TabInventoryId.Shield:
                image_icon_tab = image_icon_shield;
                break;
            case TabInventoryId.Weapons:
                image_icon_tab = image_icon_weapons;
                break;
        }
        if (image_icon_tab != null)
        {
            image_icon_tab.sprite = icon_tab_active;
        }
    }
    #endregion
    #region INTERACT
    /// <summary>
    /// Each tab handler does nothing, not even the click sound, while Inventory.Instance is null.
    /// Otherwise Inventory switches first, then the local highlight changes, then the sound plays.
    /// </summary>
    public void InteractTabArmor()
    {
        if (Inventory.Instance == null)
        {
            return;
        }
        Inventory.Instance.SwitchTab(TabInventoryId.Armor);
        SwitchTab(TabInventoryId.Armor);
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }
    public void InteractTabWeapons()
    {
        if (Inventory.Instance == null)
        {
            return;
        }
        Inventory.Instance.SwitchTab(TabInventoryId.Weapons);
        SwitchTab(TabInventoryId.Weapons);
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }
    public void InteractTabShield()
    {
        if (Inventory.Instance == null)
        {
            return;
        }
        Inventory.Instance.SwitchTab(TabInventoryId.Shield);
        SwitchTab(TabInventoryId.Shield);
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }
    public void InteractTabTrinket()
    {
        if (Inventory.Instance == null)
        {
            return;
        }
        Inventory.Instance.SwitchTab(TabInventoryId.Trinket);
        SwitchTab(TabInventoryId.Trinket);
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }
    #endregion
}
#endregion
