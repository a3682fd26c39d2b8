/*
 * Runs the bottom bar's crafting loop: LateUpdate counts a timer down, fills a progress image with
 * the time left, and adds one item to a stock each time the timer passes zero. The timer stops
 * once the stock reaches max_item_craft. InteractCraftItem spends one item through the inventory
 * and restarts a stopped timer. Awake must run Init before RegisterEvent, because the gear refresh
 * trims the cycle length that Init sets. The boost, shop, gears and skills handlers each toggle
 * their dialog and call ShowAndHideButton, which moves the diamond display and shows or hides side
 * buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class UIBottom : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private Text text_number_craft_item;
    [SerializeField] private Image image_craft_process;
    [SerializeField] private GameObject startButton;
    [SerializeField] private GameObject restoreButton;
    [SerializeField] private GameObject moreGameButton;
    [SerializeField] private RectTransform dimondPos;

    [SerializeField] private RectTransform coinPos;
    /// <summary>
    /// Anchored position of the diamond display, captured in Awake; ShowAndHideButton(true) puts it
    /// back here.
    /// </summary>
    Vector2 dimondDefaultPos;

    /// <summary>
    /// The handler is kept in a field so that RemoveEvent unregisters the same delegate instance
    /// that RegisterEvent added.
    /// </summary>
    private Action<object> refresh_gear_event;

    /// <summary>
    /// Seconds left in the current craft cycle, counting down from max_time_craft.
    /// </summary>
    private float time_craft;
    private float max_time_craft;

    /// <summary>
    /// Crafted items waiting to be taken: LateUpdate raises it and InteractCraftItem lowers it.
    /// </summary>
    private int number_item_craft;
    private int max_item_craft;

    /// <summary>
    /// Whether the craft timer runs; it is false while the stock is at its cap.
    /// </summary>
    private bool is_ready;
    /// <summary>
    /// Successful crafts since the last OpenBox ad event.
    /// </summary>
    private int count;

    private void Awake()
    {
        Init();
        RefreshUICraft();
        RegisterEvent();

        moreGameButton.SetActive(BuildSetting.Instance.showMoreGame);
        moreGameButton.GetComponent<Button>().onClick.AddListener(() => MonoSingletonBase<PlatformSetting>.Instance.MoreGame());
        // Read after Init and RegisterEvent, so the layout position is saved before any panel
        // moves the display.
        dimondDefaultPos = dimondPos.anchoredPosition;
    }

    /// <summary>
    /// Removes the RefreshGear handler registered in Awake along with this object.
    /// </summary>
    private void OnDestroy() {
        RemoveEvent();
    }

    private void RegisterEvent() {
        ActionExtension.RegisterActionEvent(ActionEnums.ActionID.RefreshGear, refresh_gear_event = (object param) => {
            // The event payload must be a boxed int gear id; any other gear id reaches RefreshGear
            // and changes nothing.
            RefreshGear((int)param);
        });
        // Applies the craft cool-down gear once at start, since the event may not fire before the
        // first craft cycle.
        RefreshGear((int)GearEnum.GearId.DecreaseCraftCoolDown);
    }

    private void RemoveEvent() {
        ActionExtension.RemoveActionEvent(ActionEnums.ActionID.RefreshGear, refresh_gear_event);
    }

    /// <summary>
    /// Only the craft cool-down gear changes craft time: it cuts a fraction of the base time, e.g.
    /// 10 s base with value 0.2 gives 8 s per item.
    /// </summary>
    private void RefreshGear(int gear_id) {
        if (gear_id == (int)GearEnum.GearId.DecreaseCraftCoolDown) {
            Contains.time_craft_reduced = GameConfig.Instance.max_time_craft * UserData.Instance.GetValueGear(gear_id);
            max_time_craft = GameConfig.Instance.max_time_craft - Contains.time_craft_reduced;
            // If a gear shortens the cycle while one is running, the time left is clamped so the
            // fill never exceeds 1; e.g. 9 s left with a new maximum of 8 s becomes 8 s.
            if(time_craft > max_time_craft) {
                time_craft = max_time_craft;
            }
        }
    }

    public void RefreshCraftInfor()
    {
        // The cap is the base maximum plus any added slots, e.g. 5 + 2 gives 7, and the label is
        // redrawn at once.
        max_item_craft = GameConfig.Instance.maximum_item_craft + Contains.craft_slot_added;
        RefreshUICraft();
    }

    private void Init()
    {
        // Starts a full cycle with an empty stock; is_ready is set last, after the cap is known.
        time_craft = GameConfig.Instance.max_time_craft;
        max_time_craft = GameConfig.Instance.max_time_craft;
        number_item_craft = 0;
        RefreshCraftInfor();
        is_ready = true;
    }

    private void LateUpdate()
    {
        if (!is_ready) return;

        time_craft -= Time.deltaTime;
        // The fill is the fraction of the cycle left, e.g. 4 s of 8 s gives 0.5, and it falls from
        // 1 toward 0.
        image_craft_process.fillAmount = time_craft / max_time_craft;
        // The cycle ends on the first frame that goes below zero; the overshoot is dropped because
        // the timer resets to a full cycle.
        if (time_craft < 0)
        {
            time_craft = max_time_craft;
            number_item_craft++;
            // Reaching the cap stops the timer until an item is taken.
            if(number_item_craft >= max_item_craft)
            {
                is_ready = false;
            }
            RefreshUICraft();
        }
    }

    private void RefreshUICraft() {
        // Label in the form "stock/cap", e.g. "3/7".
        text_number_craft_item.text = string.Format("{0}/{1}", number_item_craft, max_item_craft);
    }

    public bool IsHaveItemCraftAvailable() {
        return number_item_craft > 0;
    }

    public Vector3 GetPositionCraftBox() {
        return image_craft_process.transform.position;
    }

    public void InteractBoost()
    {
        // A second press on the open panel closes it and restores the buttons. Opening sends the
        // CPAD ad event first. The touch sound plays in both cases.
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Boost))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.Boost);
            ShowAndHideButton(true);
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.OpenBoostPanel);
            DialogExtension.EnableDialog(DialogEnum.DialogId.Boost);
            ShowAndHideButton(false);
        }
        
        
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
    }

    public void InteractCraftItem() {
        // With an empty stock only the message and the touch sound below occur.
        if (number_item_craft == 0) {
            MessageExtension.DisplayMessage(AppLanguages.Text_not_have_item);
        }
        else if (Singleton<Inventory>.Instance != null && !Singleton<Inventory>.Instance.NoticeMaxEquipmentInInventory() && Singleton<Inventory>.Instance.InstanceCraftItem()) {
            // The item is spent only when an inventory exists, NoticeMaxEquipmentInInventory
            // returns false and InstanceCraftItem returns true; the && chain stops at the first
            // failing check.
            number_item_craft--;
            // Taking an item from a full stock restarts the stopped timer.
            if (!is_ready) {
                is_ready = true;
            }
            RefreshUICraft();
            SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Craft_item);
            count++;
            // Every 20th successful craft sends the OpenBox ad event and starts the count again.
            if (count >= 20){
                MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.OpenBox);
                count = 0;
            }
        }

        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
    }

    public void InteractShop()
    {
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Shop))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.Shop);

            ShowAndHideButton(true);
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.OpenStore);
            DialogExtension.EnableDialog(DialogEnum.DialogId.Shop);

            ShowAndHideButton(false);
        }

        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
    }

    public void InteractGears()
    {
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Gears))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.Gears);
            ShowAndHideButton(true);
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.OpenGearPanel);
            DialogExtension.EnableDialog(DialogEnum.DialogId.Gears);
            ShowAndHideButton(false);
        }
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
    }

    public void InteractSkills()
    {
        if (DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Skills))
        {
            DialogExtension.DisableDialog(DialogEnum.DialogId.Skills);
            ShowAndHideButton(true);
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.OpenSkillPanel);
            DialogExtension.EnableDialog(DialogEnum.DialogId.Skills);
            ShowAndHideButton(false);
        }
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
    }

    public void ShowAndHideButton(bool is_show)
    {
        // Hiding moves the diamond display to the coin display's spot, shifted 308 units left;
        // showing restores the saved spot.
        if (!is_show) {
            dimondPos.anchoredPosition = coinPos.anchoredPosition;
            dimondPos.anchoredPosition -= new Vector2(308, 0);
        }
        else
        {
            dimondPos.anchoredPosition = dimondDefaultPos;
        }
        if (BuildSetting.Instance.showMoreGame)
        {
            moreGameButton.SetActive(is_show);
        }
        // GetInt returns 0 when the key is absent, so the restore button is toggled unless
        // "StopPlayerAni" holds a nonzero value; otherwise UIGame toggles its start and gift
        // buttons.
        if (PlayerPrefs.GetInt("StopPlayerAni").Equals(0))
        {
            restoreButton.SetActive(is_show);
        }
        else
        {
            Singleton<UIGame>.Instance.DisplayStartOrHideGiftButton(is_show);
        }
    }

    public void ShowOrHideMoreGame(bool is_show)
    {
        // When the build setting hides the button, it stays off whatever is_show says.
        if (!BuildSetting.Instance.showMoreGame) return;
        moreGameButton.SetActive(is_show);
    }
}
