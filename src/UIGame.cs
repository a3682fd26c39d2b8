/*
 * Acts as the single access point for the main game screen: it forwards position and state queries
 * to the top, bottom, mid and play panels. Each frame it recomputes a fighting-capacity label from
 * the player's stats and the equipment levels supplied through ReadEquipmentLevel. It also runs
 * the welfare gift flow. The gift button opens a popup showing the coin reward. A completed reward
 * video then grants coins and 20 diamonds in WatchVideoCallBack. PlayerPrefs "WelfareLevel"
 * records the level at a claim and holds the button back for three levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGame : Singleton<UIGame>
{
    [SerializeField] private UITop ui_top;
    [SerializeField] private UIBottom ui_bottom;
    [SerializeField] private UIMid ui_mid;
    [SerializeField] private UIPlay ui_play;
    [SerializeField] private GameObject exitRewardPanel;

    [Header("Transition")]
    [SerializeField] private Image image_transition;
    [Header("出征按钮/限时大礼包按钮")]
    [SerializeField] private GameObject m_StartGameButton;
    [SerializeField] private GameObject m_GiftButton;
    [Header("福利大礼包弹窗/领取视频按钮")]
    [SerializeField] private GameObject m_WelfareGiftPopup;
    [SerializeField] private Button m_ReviveButton;
    [SerializeField] private Text m_CoinText;
    [Header("战斗力")]
    [SerializeField] private Text m_FightingCapacityText;
    /// <summary>
    /// The last computed fighting capacity, after the cap.
    /// </summary>
    private int value;
    private int totalLevel;

    private int m_WeaponsLevel;
    private int m_ArmorsLevel;
    private int m_ShieldLevel;
    private int m_TrinketLevel;
    private int welfareLevel;

    /// <summary>
    /// Fades the overlay in over 0.35 s, runs on_started while the screen is covered, then fades
    /// out over 0.35 s; a null callback only plays the fades.
    /// </summary>
    public void DoTransition(Action on_started = null)
    {
        image_transition.DOFade(1, 0.35f).SetEase(Ease.Flash).OnComplete(() => {
            on_started?.Invoke();
            image_transition.DOFade(0, 0.35f).SetEase(Ease.Flash);
        });
    }

    private void Start()
    {
        exitRewardPanel.SetActive(false);
        m_WelfareGiftPopup.SetActive(false);
        m_GiftButton.GetComponent<Button>().onClick.AddListener(() => {
            SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
            // The reward is level_process squared times 50, e.g. level 4 shows X800;
            // WatchVideoCallBack grants the same amount.
            m_CoinText.text = string.Format("X{0}", UserData.Instance.level_process * UserData.Instance.level_process * 50);
            m_WelfareGiftPopup.SetActive(true);
        });
        //领取视频按钮
        m_ReviveButton.onClick.AddListener(() => {
            SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Touch_Button);
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.WelfareGift, (bool result) => {
                // A false result means the video was not completed, so nothing is granted.
                if (!result)
                {
                    return;
                }

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Gift_1, new string[2] { "领取福利大礼包", "0" });
                StartCoroutine(WatchVideoCallBack());
            });
        });
    }

    void Update()
    {
        // Escape toggles the exit panel open and closed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitRewardPanel.SetActive(!exitRewardPanel.activeSelf);
        }

        // The capacity is recomputed every frame, so equipment and stat changes show without an
        // explicit refresh.
        RefreshFightingCapacity();
    }

    public Vector3 GetDiamondIconPosition() {
        return ui_top.GetDiamondIconPosition();
    }

    public Vector3 GetGoldIconPosition() {
        return ui_top.GetGoldIconPosition();
    }

    public Vector3 GetPositionCraftBox() {
        return ui_bottom.GetPositionCraftBox();
    }

    public bool IsHaveCraftItemAvailable() {
        return ui_bottom.IsHaveItemCraftAvailable();
    }

    public Vector3 GetBagEquipmentPosition(TabInventoryId tab_id) {
        return ui_mid.GetBagPosition(tab_id);
    }

    public Vector3 GetPositionIconBoss() {
        return ui_play.GetPositionIconBoss();
    }

    public bool IsBossEnabled() {
        return ui_play.IsBossEnabled();
    }

    public void InteractPauseGame() {
        
    }

    void RefreshFightingCapacity()
    {
        PlayerStats stats = GameManager.Instance.GetPlayer().GetStateWithAbility();
        totalLevel = m_WeaponsLevel + m_ArmorsLevel + m_ShieldLevel + m_TrinketLevel;
        // Damage and defence count five times each. Leech, crit rate, crit damage and speed above
        // 1 enter squared, and block_change enters as (b²·100)². HP is divided by the armour
        // level, adding nothing while that level is 0 so there is no division by zero. Each summed
        // equipment level adds 100. E.g. max_dmg 20, def 10, spd 1 and everything else 0 gives
        // 150.
        value = (int)(stats.max_dmg * 5 + stats.def * 5 + Math.Pow(Math.Pow(stats.block_change, 2) * 100, 2) + Math.Pow((stats.leech_life * 50),2) + Math.Pow(stats.crit_rate * 50,2) + Math.Pow(stats.crit_damage * 5,2) + Math.Pow((stats.spd-1) * 10, 2) + (m_ArmorsLevel <= 0 ? 0 : (int)(stats.hp / m_ArmorsLevel)) + totalLevel * 100);
        // The shown value is capped at 999999.
        value = value >= 999999 ? 999999 : value;
        m_FightingCapacityText.text = string.Format("战斗力：{0}", value);
    }

    public void ReadEquipmentLevel(TabInventoryId id, int level) {
        // Tab ids other than these four are ignored.
        switch (id)
        {
            case TabInventoryId.Weapons:
                m_WeaponsLevel = level;
                break;
            case TabInventoryId.Armor:
                m_ArmorsLevel = level;
                break;
            case TabInventoryId.Shield:
                m_ShieldLevel = level;
                break;
            case TabInventoryId.Trinket:
                m_TrinketLevel = level;
                break;
        }
    }

    //第一次进入
    private void RecordStateInfor()
    {
        // The claim level is stored only when no level is recorded yet and level_process is at
        // least 1.
        if(!PlayerPrefs.HasKey("WelfareLevel") && UserData.Instance.level_process >= 1)//赋值
        {
            PlayerPrefs.SetInt("WelfareLevel", UserData.Instance.level_process);
        }
    }

    public void DisplayStartOrHideGiftButton(bool result)
    {
        // The start button follows result in every case; only the gift button is gated.
        m_StartGameButton.SetActive(result);
        welfareLevel = PlayerPrefs.GetInt("WelfareLevel", 0);//取值
        // The gift stays hidden below level 2, or while fewer than three levels have passed since
        // the recorded claim; e.g. a claim at 5 hides it at 5, 6 and 7 and shows it at 8.
        if (UserData.Instance.level_process < 2 || (welfareLevel > 0 && welfareLevel + 3 > UserData.Instance.level_process))
        {
            m_GiftButton.SetActive(false);
            return;
        }
        // Once the wait is over, the key is deleted so the next claim can record a new level.
        PlayerPrefs.DeleteKey("WelfareLevel");
        m_GiftButton.SetActive(result);
    }

    IEnumerator WatchVideoCallBack()
    {
        // The claim level is recorded before the rewards, and the button and popup close at once.
        RecordStateInfor();
        m_GiftButton.SetActive(false);
        m_WelfareGiftPopup.gameObject.SetActive(false);
        Singleton<UIMessage>.Instance.DisplayMessage("福利大礼包购买成功!");
        UserData.Instance.Coin += UserData.Instance.level_process * UserData.Instance.level_process * 50;
        UserData.Instance.Diamond += 20;
        GameManager.Instance.InitFxCoin(UserData.Instance.level_process * UserData.Instance.level_process * 50, this.transform.position, Singleton<UIGame>.Instance.GetGoldIconPosition(), 15);

        // The diamond effect starts 0.2 s after the coin effect; both grants are saved together at
        // the end.
        yield return new WaitForSeconds(0.2f);
        GameManager.Instance.InitFxDiamond(20, this.transform.position, Singleton<UIGame>.Instance.GetDiamondIconPosition(), 15);
        SaveGame.Save();
    }
}
