/*
 * Shows three overlay popups: a short text message, an item information panel and a boss warning.
 * The text message and the boss warning each pop in with a 0.1 s OutBack scale tween, hold for 1 s
 * or 2 s, shrink, and then deactivate their root; these tweens run in the Late update. The
 * information panel stays open until CloseMessage. is_enabled_information turns true only when the
 * panel's pop-in finishes, and new information calls are ignored while it is set. Console sells
 * the item targeted in the inventory: it removes the item, pays 10 × level² coins, refreshes that
 * tab and reports the sale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMessage : Singleton<UIMessage>
{
    [Header("Message")]
    [SerializeField] private Transform transform_ui_message;
    [SerializeField] private Transform panel_message;
    [SerializeField] private Text text_message;

    [Header("Information")]
    [SerializeField] private Transform transform_ui_information;
    [SerializeField] private Transform panel_information;
    [SerializeField] private Text text_ability_message;
    [SerializeField] private Text text_damage;
    [SerializeField] private Text text_def;
    [SerializeField] private Text text_block_change;
    [SerializeField] private Text text_level;
    [SerializeField] private Text text_hp;
    [SerializeField] private Image icon_item;

    [Header("Warning Boss")]
    [SerializeField] private Transform transform_warning_boss;
    [SerializeField] private Transform panel_warning_boss;
    private bool is_enabled_information;
    /// <summary>
    /// Cleared by ResetPress, which Console schedules after each sale.
    /// </summary>
    public bool isPress;

    public bool IsEnabledInformation() {
        return is_enabled_information;
    }

    /// <summary>
    /// Acts only once the pop-in has finished and set the flag; a panel still growing is left open.
    /// </summary>
    public void CloseMessage() {
        if (is_enabled_information)
        {
            if (transform_ui_information.gameObject.activeSelf)
            {
                transform_ui_information.gameObject.SetActive(false);
            }
            is_enabled_information = false;
        }
    }

    public void EnableWarningBoss()
    {
        // DOComplete jumps any running tween to its end so the new grow is not fought by the old
        // shrink; the reset to zero comes after it, so a second warning restarts from nothing.
        panel_warning_boss.DOComplete();
        panel_warning_boss.localScale = Vector.Vector3Zero;
        panel_warning_boss.DOScale(1f, 0.1f).SetEase(Ease.OutBack)
        .OnComplete(() =>
        {
            panel_warning_boss.DOScale(0, 0.1f).SetEase(Ease.InBack).SetDelay(2f)
            .OnComplete(() =>
            {
                if (Singleton<UIMessage>.Instance.transform_warning_boss.gameObject.activeSelf)
                {
                    Singleton<UIMessage>.Instance.transform_warning_boss.gameObject.SetActive(false);
                }
            })
            .SetUpdate(UpdateType.Late);
        })
        .SetUpdate(UpdateType.Late);

        if (!transform_warning_boss.gameObject.activeSelf)
        {
            transform_warning_boss.gameObject.SetActive(true);
        }
    }

    public void DisplayMessage(Sprite icon, int lvl, string ability, float block_change = 0, int def = 0, int min_damage = 0, int max_damage = 0, int hp = 0) {
        // While the pop-in is still running the flag is false, so a second call can replace the
        // texts and restart the grow.
        if (is_enabled_information) return;

        icon_item.sprite = icon;
        text_ability_message.text = ability;
        text_level.text = lvl.ToString();
        // block_change is a fraction shown as a percent, e.g. 0.25 becomes "25%".
        text_block_change.text = string.Format("{0}%", block_change * 100);
        text_damage.text = string.Format("{0} - {1}", min_damage, max_damage);
        text_def.text = def.ToString();
        text_hp.text = hp.ToString();

        panel_information.localScale = Vector3.zero;
        panel_information.DOScale(1, 0.1f).SetEase(Ease.OutBack).OnComplete(()=>{
            is_enabled_information = true;
        });
        if (!transform_ui_information.gameObject.activeSelf)
        {
            transform_ui_information.gameObject.SetActive(true);
        }
    }

    public void DisplayMessage(string message)
    {
        text_message.text = message;
        // A new message replaces the old text at once and grows again from scale zero.
        panel_message.localScale = Vector.Vector3Zero;
        panel_message.DOComplete();
        panel_message.DOScale(1, 0.1f).SetEase(Ease.OutBack)
        .OnComplete(() =>
        {
            panel_message.DOScale(0, 0.1f).SetEase(Ease.InBack).SetDelay(1f)
            .OnComplete(() =>
            {
                if (Singleton<UIMessage>.Instance.transform_ui_message.gameObject.activeSelf)
                {
                    Singleton<UIMessage>.Instance.transform_ui_message.gameObject.SetActive(false);
                }
            })
            .SetUpdate(UpdateType.Late);
        })
        .SetUpdate(UpdateType.Late);

        // The root is activated after the tweens are set up, so the panel first appears at scale
        // zero.
        if (!transform_ui_message.gameObject.activeSelf)
        {
            transform_ui_message.gameObject.SetActive(true);
        }
    }

    public void Console()
    {
        Debug.Log("出售装备");
        
        // Destroy is delayed 0.1 s, so targetGameObj is still readable when GetLevel is called
        // later in this method.
        Singleton<Inventory>.Instance.RemoveItemInTab(Singleton<Inventory>.Instance.targetGameObj, Singleton<Inventory>.Instance.GetTabId());
        Destroy(Singleton<Inventory>.Instance.targetGameObj.gameObject,0.1f);
        SaveGame.Save();
        // A grow still running would raise the open flag after the hide, so it ends first; then
        // CloseMessage hides the panel and lowers the flag together.
        panel_information.DOComplete();
        CloseMessage();
        // Lowers the bag count of the tab the item was sold from.
        Singleton<Inventory>.Instance.DecreaseCountInventory(Singleton<Inventory>.Instance.GetTabId());
        //减少背包数量

        int lvl = Singleton<Inventory>.Instance.targetGameObj.GetLevel();
        // The sale price is 10 × level², e.g. level 3 pays 90 coins, and the message below repeats
        // the same formula.
        RefreshCoin(lvl);
        switch (Singleton<Inventory>.Instance.GetTabId())
        {
            case TabInventoryId.Weapons:
                FindObjectOfType<UIInventory>().RefreshCraftWeaponInventory();
                break;
            case TabInventoryId.Armor:
                FindObjectOfType<UIInventory>().RefreshCraftArmorInventory();
                break;
            case TabInventoryId.Shield:
                FindObjectOfType<UIInventory>().RefreshCraftShieldInventory();
                break;
            case TabInventoryId.Trinket:
                FindObjectOfType<UIInventory>().RefreshCraftTrinketInventory();
                break;
        }
        //刷新界面
        DisplayMessage("出售成功," + "获得" + (10 * lvl * lvl) + "金币");
        // Clears isPress after the half-second wait from VariablesEnums.
        Invoke(nameof(ResetPress), VariablesEnums.WaitForHalfSeconds);

    }

    private void ResetPress()
    {
        isPress = false;
    }

    private void RefreshCoin(int level)
    {
        // Coins are added and saved before the effect; the fly-to-gold effect plays only if a
        // GameManager instance exists.
        UserData.Instance.Coin += 10 * level * level;
        SaveGame.Save();
        if (Singleton<GameManager>.Instance != null)
        {
            Singleton<GameManager>.Instance.InitFxCoin(10 * level * level, transform.position, Singleton<UIGame>.Instance.GetGoldIconPosition(), 15);
        }
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Purchase_Coin_Completed);
    }
}
