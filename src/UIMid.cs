/*
 * Shows the four items the character has equipped, as icons with a level badge, and keeps their
 * levels in UserData. It also tests whether a touch position falls on one of the four equipment
 * slots. Awake first runs Init, which replays the saved levels through SetEquipment and then
 * caches each icon's world position. Awake then registers this component with Inventory. Every
 * SetEquipment call writes the level to UserData, updates the icon and its stored item data, and
 * reports the level to UIGame. The two Interact methods open or close a dialog and hide or show
 * the UIBottom buttons to match.
 */
using static AudioEnums;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#region Mid
public class UIMid : MonoBehaviour
{
    #region CONFIG

    [Header("Config")]

    [SerializeField] private float half_width_bag_icon;
    [SerializeField] private float half_height_bag_icon;

    #endregion
    #region ICON

    [Header("Icon")]

    [SerializeField] private Image image_icon_armor;
    [SerializeField] private Image image_icon_shield;
    [SerializeField] private Image image_icon_trinkets;
    [SerializeField] private Image image_icon_weapons;

    #endregion
    #region DATA

    [Header("Data")]

    [SerializeField] private EquipmentIcon weapon_icons;
    [SerializeField] private EquipmentIcon armor_icons;
    [SerializeField] private EquipmentIcon shield_icons;
    [SerializeField] private EquipmentIcon trinket_icons;

    #endregion

    /// <summary>
    /// World positions of the four icons, captured once in Init. Moving an icon later does not move
    /// its hit area.
    /// </summary>
    private Vector3 position_bag_weapons_icon;
    private Vector3 position_bag_armor_icon;
    private Vector3 position_bag_shield_icon;
    private Vector3 position_bag_trinkets_icon;

    #region INFOR

    /// <summary>
    /// Item data looked up by level in SetEquipment, and null while that slot is empty (level 0).
    /// </summary>
    private Weapons weapon_info;
    private Armor armor_info;
    private Shield shield_info;
    private Trinket trinkets_info;

    #endregion

    #region BUILT IN
    private void Awake()
    {
        Init();
        InitScript();
    }
    #endregion
    #region INIT
    private void InitScript()
    {
        // If InstanceAwake returns null, this view is never handed to Inventory.
        if(Inventory.InstanceAwake() == null)
        {
            return;
        }
        Inventory.Instance.SetUIEquipment(this);
    }
    private void Init()
    {
        // Each level is read from UserData and written straight back by SetEquipment, so the
        // stored data stays the same. The point is to draw the icons and notify UIGame at startup.
        SetEquipment(TabInventoryId.Armor , UserData.Instance.armor_equipment_char_level);
        SetEquipment(TabInventoryId.Trinket , UserData.Instance.trinket_equipment_char_level);
        SetEquipment(TabInventoryId.Shield , UserData.Instance.shield_equipment_char_level);
        SetEquipment(TabInventoryId.Weapons , UserData.Instance.weapon_equipment_char_level);

        // Positions are captured after SetEquipment, so they are the icons' positions as laid out
        // when Awake runs.
        position_bag_armor_icon = image_icon_armor.transform.position;
        position_bag_trinkets_icon = image_icon_trinkets.transform.position;
        position_bag_shield_icon = image_icon_shield.transform.position;
        position_bag_weapons_icon = image_icon_weapons.transform.position;
    }
    /// <summary>
    /// Returns Vector3.zero for None or any unlisted id.
    /// </summary>
    public Vector3 GetBagPosition(TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                return position_bag_armor_icon;
            case TabInventoryId.Shield:
                return position_bag_shield_icon;
            case TabInventoryId.Trinket:
                return position_bag_trinkets_icon;
            case TabInventoryId.Weapons:
                return position_bag_weapons_icon;
        }
        return Vector3.zero;
    }
    #endregion
    #region PROCESS
    /// <summary>
    /// Tests the slots in the order Armor, Trinket, Shield, Weapons and stops at the first hit.
    /// GetBagInventoryId uses the same order, so where rectangles overlap both methods pick the
    /// same slot.
    /// </summary>
    public bool IsTouchBagEquipment(Vector3 position_touch)
    {
        if(IsTouchBagEquipment(TabInventoryId.Armor , position_touch))
        {
            return true;
        }
        if (IsTouchBagEquipment(TabInventoryId.Trinket, position_touch))
        {
            return true;
        }
        if (IsTouchBagEquipment(TabInventoryId.Shield, position_touch))
        {
            return true;
        }
        if (IsTouchBagEquipment(TabInventoryId.Weapons, position_touch))
        {
            return true;
        }
        return false;
    }

    public TabInventoryId GetBagInventoryId(Vector3 position_touch)
    {
        if (IsTouchBagEquipment(TabInventoryId.Armor, position_touch))
        {
            return TabInventoryId.Armor;
        }
        if (IsTouchBagEquipment(TabInventoryId.Trinket, position_touch))
        {
            return TabInventoryId.Trinket;
        }
        if (IsTouchBagEquipment(TabInventoryId.Shield, position_touch))
        {
            return TabInventoryId.Shield;
        }
        if (IsTouchBagEquipment(TabInventoryId.Weapons, position_touch))
        {
            return TabInventoryId.Weapons;
        }
        return TabInventoryId.None;
    }

    /// <summary>
    /// The comparisons are strict, so a touch exactly on an edge misses. For example, with an icon
    /// at (100, 200), half width 40 and half height 30, x must lie in (60, 140) and y in (170,
    /// 230), so (60, 200) fails. None and unlisted ids return false.
    /// </summary>
    public bool IsTouchBagEquipment(TabInventoryId id, Vector3 position_touch)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                if (position_touch.x < position_bag_armor_icon.x + half_width_bag_icon && position_touch.x > position_bag_armor_icon.x - half_width_bag_icon &&
                position_touch.y < position_bag_armor_icon.y + half_height_bag_icon && position_touch.y > position_bag_armor_icon.y - half_height_bag_icon)
                {
                    return true;
                }
                break;
            case TabInventoryId.Trinket:
                if (position_touch.x < position_bag_trinkets_icon.x + half_width_bag_icon && position_touch.x > position_bag_trinkets_icon.x - half_width_bag_icon &&
                position_touch.y < position_bag_trinkets_icon.y + half_height_bag_icon && position_touch.y > position_bag_trinkets_icon.y - half_height_bag_icon)
                {
                    return true;
                }
                break;
            case TabInventoryId.Shield:
                if (position_touch.x < position_bag_shield_icon.x + half_width_bag_icon && position_touch.x > position_bag_shield_icon.x - half_width_bag_icon &&
                position_touch.y < position_bag_shield_icon.y + half_height_bag_icon && position_touch.y > position_bag_shield_icon.y - half_height_bag_icon)
                {
                    return true;
                }
                break;
            case TabInventoryId.Weapons:
                if (position_touch.x < position_bag_weapons_icon.x + half_width_bag_icon && position_touch.x > position_bag_weapons_icon.x - half_width_bag_icon &&
                position_touch.y < position_bag_weapons_icon.y + half_height_bag_icon && position_touch.y > position_bag_weapons_icon.y - half_height_bag_icon)
                {
                    return true;
                }
                break;
        }
        return false;
    }
    #endregion
    #region EQUIPMENT
    /// <summary>
    /// Reads the stored level straight from UserData and returns 0 for None or any unlisted id.
    /// </summary>
    public int GetLevelEquipment(TabInventoryId id)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                return UserData.Instance.armor_equipment_char_level;
            case TabInventoryId.Trinket:
                return UserData.Instance.trinket_equipment_char_level;
            case TabInventoryId.Weapons:
                return UserData.Instance.weapon_equipment_char_level;
            case TabInventoryId.Shield:
                return UserData.Instance.shield_equipment_char_level;
        }
        return 0;
    }
    /// <summary>
    /// Level 0 means an empty slot. The icon image and its badge (child 0) are hidden and the item
    /// data is cleared. Any other level, including a negative one, shows the icon sprite from that
    /// category's EquipmentIcon. It also shows the badge and sets the Text on the badge's first
    /// child to "Lv " plus the level. Then it runs Helper.FxPutNode on the icon and fetches the
    /// item data from AppManager. The icon must therefore have a child whose first child has a Text
    /// component. UIGame is notified in both branches.
    /// </summary>
    public void SetEquipment(TabInventoryId id, int item_level)
    {
        switch (id)
        {
            case TabInventoryId.Armor:
                UserData.Instance.armor_equipment_char_level = item_level;
                if (item_level == 0)
                {
                    image_icon_armor.enabled = false;
                    image_icon_armor.transform.GetChild(0).gameObject.SetActive(false);
                    armor_info = null;
                }
                else
                {
                    image_icon_armor.enabled = true;
                    image_icon_armor.sprite = armor_icons.GetIcon(item_level);
                    image_icon_armor.transform.GetChild(0).gameObject.SetActive(true);
                    image_icon_armor.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + item_level;
                    Helper.FxPutNode(image_icon_armor.transform);
                    armor_info = AppManager.Instance.GetDataArmor(item_level);
                }
                UIGame.Instance.ReadEquipmentLevel(id, item_level);
                break;
            case TabInventoryId.Trinket:
                UserData.Instance.trinket_equipment_char_level = item_level;
                if(item_level == 0)
                {
                    image_icon_trinkets.enabled = false;
                    image_icon_trinkets.transform.GetChild(0).gameObject.SetActive(false);
                    trinkets_info = null;
                }
                else
                {
                    image_icon_trinkets.enabled = true;
                    image_icon_trinkets.sprite = trinket_icons.GetIcon(item_level);
                    image_icon_trinkets.transform.GetChild(0).gameObject.SetActive(true);
                    image_icon_trinkets.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + item_level;
                    Helper.FxPutNode(image_icon_trinkets.transform);
                    trinkets_info = AppManager.Instance.GetDataTrinket(item_level);
                }
                UIGame.Instance.ReadEquipmentLevel(id, item_level);
                break;
            case TabInventoryId.Shield:
                UserData.Instance.shield_equipment_char_level = item_level;
                if(item_level == 0)
                {
                    image_icon_shield.enabled = false;
                    image_icon_shield.transform.GetChild(0).gameObject.SetActive(false);
                    shield_info = null;
                }
                else
                {
                    image_icon_shield.enabled = true;
                    image_icon_shield.sprite = shield_icons.GetIcon(item_level);
                    image_icon_shield.transform.GetChild(0).gameObject.SetActive(true);
                    image_icon_shield.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + item_level;
                    Helper.FxPutNode(image_icon_shield.transform);
                    shield_info = AppManager.Instance.GetDataShield(item_level);
                }
                UIGame.Instance.ReadEquipmentLevel(id, item_level);
                break;
            case TabInventoryId.Weapons:
                UserData.Instance.weapon_equipment_char_level = item_level;
                if (item_level == 0)
                {
                    image_icon_weapons.enabled = false;
                    image_icon_weapons.transform.GetChild(0).gameObject.SetActive(false);
                    weapon_info = null;
                }
                else
                {
                    image_icon_weapons.enabled = true;
                    image_icon_weapons.sprite = weapon_icons.GetIcon(item_level);
                    image_icon_weapons.transform.GetChild(0).gameObject.SetActive(true);
                    image_icon_weapons.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + item_level;
                    Helper.FxPutNode(image_icon_weapons.transform);
                    weapon_info = AppManager.Instance.GetDataWeapons(item_level);
                }
                UIGame.Instance.ReadEquipmentLevel(id, item_level);
                break;
        }
    }
    #endregion
    #region INTERACT
    /// <summary>
    /// Toggles the character info dialog. UIBottom's buttons are hidden while the dialog is open
    /// and shown again when it closes, and the click sound plays either way.
    /// </summary>
    public void InteractCharInformation()
    {
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.CharInfor))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.CharInfor);
            FindObjectOfType<UIBottom>().ShowAndHideButton(true);
        }
        else
        {
            DialogExtension.EnableDialog(DialogEnum.DialogId.CharInfor);
            FindObjectOfType<UIBottom>().ShowAndHideButton(false);
        }
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }

    /// <summary>
    /// Toggles the settings dialog, with the same UIBottom button handling and sound as
    /// InteractCharInformation.
    /// </summary>
    public void InteractSetting()
    {
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Setting))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.Setting);
            FindObjectOfType<UIBottom>().ShowAndHideButton(true);
        }
        else
        {
            DialogExtension.EnableDialog(DialogEnum.DialogId.Setting);
            FindObjectOfType<UIBottom>().ShowAndHideButton(false);
        }
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }
    #endregion
}
#endregion
