/*
 * Runs the top bar: the animated coin and diamond counters, the start button and the ad-restore
 * button. Awake clears the StopPlayerAni pref, hides the restore button, subscribes to four action
 * events and shows the stored totals; Start then calls JudgeStartGame(1, true). Add events move a
 * target value and spread the gap over at most 20 per-frame steps in an MEC coroutine. Refresh
 * events snap the counters and targets to the UserData totals. OnDestroy removes the same four
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITop : MonoBehaviour
{
    [Header("Coin")]
    [SerializeField] private Text text_value_coins;
    [SerializeField] private Transform transform_coin;

    [Header("Diamond")]
    [SerializeField] private Text text_value_diamond;
    [SerializeField] private Transform transform_diamond;

    /// <summary>
    /// The temp_* fields hold the value on screen, the target it is animating toward, the steps
    /// left and the amount added per step; each coroutine and the add and refresh methods share
    /// them.
    /// </summary>
    private int temp_target_diamond;
    private int temp_target_coin;

    private bool is_diamond_animation_running;
    private bool is_coin_animation_running;

    private int temp_diamond;
    private int temp_coin;

    private int times_offset_diamond;
    private int times_offset_coin;

    private int offset_value_diamond;
    private int offset_value_coin;

    [SerializeField] private GameObject startGameButton;

    [SerializeField] private GameObject restoreButton;

    private int count;

    /// <summary>
    /// World position of the start button.
    /// </summary>
    public Vector3 GetStartButtonPosition
    {
        get
        {
            return startGameButton.transform.position;
        }
    }

    private void Awake()
    {

        // Removes any StopPlayerAni value left over before this object wakes; Start writes it
        // again through JudgeStartGame.
        if (PlayerPrefs.HasKey("StopPlayerAni"))
        {
            PlayerPrefs.DeleteKey("StopPlayerAni");
        }
        IsDisplayRestoreButton(false);
        InitParameter();
        InitEvent();
        // Seeds the shown, current and target values from UserData, so the first add animates from
        // the stored total.
        RefreshUICoins();
        RefreshUIDiamond();


        //开始游戏
        startGameButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            //第一次开启游戏
            FindObjectOfType<Player>().ResetHp();
            FindObjectOfType<Player>().Hp_bar.DoFill(0.99f);

            // Passing 0 and false stores StopPlayerAni as 0, tells UIGame to hide the start and
            // gift button, and shows the restore button.
            JudgeStartGame(0,false);
            FindObjectOfType<Player>().PlayMoveSound();
            FindObjectOfType<Player>().SwitchState(Player.PlayerState.WALK);
        });


        //广告回血
        restoreButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            ADInterface.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.RestoreHealth, (result) =>
            {
                // A failed or skipped reward video returns here, before anything is logged or
                // healed.
                if (!result) return;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Treatment, new string[] { "观看广告回血", "0" });
                FindObjectOfType<Player>().ResetHp();
                FindObjectOfType<Player>().Hp_bar.DoFill(0.99f);
                
            });
        });
    }

    private void Start()
    {
        JudgeStartGame(1, true);
    }

    /// <summary>
    /// 判断是否开始游戏
    /// </summary>
    public void JudgeStartGame(int stop_player_ani, bool enabled)
    {
        // The pref is written before the Player lookup, so it is set even when no Player exists.
        PlayerPrefs.SetInt("StopPlayerAni", stop_player_ani);
        Singleton<UIGame>.Instance.DisplayStartOrHideGiftButton(enabled);
        // The restore button is always the opposite of the start state: it shows only when enabled
        // is false.
        restoreButton.SetActive(!enabled);
        // With no Player in the scene, the move sound is left alone.
        if (FindObjectOfType<Player>() == null) { return; }
        if (enabled)
        {
            FindObjectOfType<Player>().StopMoveSound();
        }
    }


    /// <summary>
    /// 显示广告回血按钮
    /// </summary>
    public void IsDisplayRestoreButton(bool result)
    {
        restoreButton.SetActive(result);
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    #region 参数 , 行为

    private void InitParameter()
    {
        is_diamond_animation_running = false;
        is_coin_animation_running = false;
    }

    private void InitEvent()
    {
        ActionEnums.ActionID.AddDiamondUI.RegisterActionEvent(OnAddDiamondUI);
        ActionEnums.ActionID.AddCoinUI.RegisterActionEvent(OnAddCoinUI);
        ActionEnums.ActionID.RefreshCoin.RegisterActionEvent(OnRefreshCoin);
        ActionEnums.ActionID.RefreshDiamond.RegisterActionEvent(OnRefreshDiamond);
    }

    private void RemoveEvent()
    {
        ActionEnums.ActionID.AddDiamondUI.RemoveActionEvent(OnAddDiamondUI);
        ActionEnums.ActionID.AddCoinUI.RemoveActionEvent(OnAddCoinUI);
        ActionEnums.ActionID.RefreshCoin.RemoveActionEvent(OnRefreshCoin);
        ActionEnums.ActionID.RefreshDiamond.RemoveActionEvent(OnRefreshDiamond);
    }

    private void OnAddDiamondUI(object param) { AddDiamondUI((int)param); }

    private void OnAddCoinUI(object param) { AddCoinUI((int)param); }

    private void OnRefreshCoin(object param) { RefreshUICoins(); }

    private void OnRefreshDiamond(object param) { RefreshUIDiamond(); }

    private void AddCoinUI(int value)
    {
        // The target stays within 0 and the stored total. For example, with shown 100, target 100
        // and Coin 150, adding 50 gives target 150 and a gap of 50, so 20 steps of 50/20 = 2; the
        // steps reach 140 and the final snap shows 150.
        temp_target_coin = Mathf.Clamp(temp_target_coin + value, 0, UserData.Instance.Coin);
        // A zero gap still gives 1 step, which keeps the next division from dividing by zero; that
        // step adds 0.
        times_offset_coin = Mathf.Clamp(Mathf.Abs(temp_target_coin - temp_coin), 1, 20);
        // Integer division truncates toward zero; the coroutine's final assignment makes up the
        // remainder.
        offset_value_coin = (temp_target_coin - temp_coin) / times_offset_coin;
        // A running coroutine reads the new step count and amount on its next pass, so only one is
        // started.
        if (!is_coin_animation_running)
        {
            is_coin_animation_running = true;
            MEC.Timing.RunCoroutine(Enumerator_Coin_Update());
        }
    }

    private void AddDiamondUI(int value)
    {
        // Works the same way as the coin path, bounded by UserData Diamond.
        temp_target_diamond = Mathf.Clamp(temp_target_diamond + value, 0, UserData.Instance.Diamond);
        times_offset_diamond = Mathf.Clamp(Mathf.Abs(temp_target_diamond - temp_diamond), 1, 20);
        offset_value_diamond = (temp_target_diamond - temp_diamond) / times_offset_diamond;
        if (!is_diamond_animation_running)
        {
            is_diamond_animation_running = true;
            MEC.Timing.RunCoroutine(Enumerator_Diamond_Update());
        }
    }

    private void UpdateTextCoin(int value)
    {
        text_value_coins.text = value.ToString();
    }

    private void UpdateTextDiamond(int value)
    {
        text_value_diamond.text = value.ToString();
    }

    private void RefreshUICoins()
    {
        Debug.LogWarning("1");
        // The display, the current value and the target all snap to the stored total.
        UpdateTextCoin(UserData.Instance.Coin);
        temp_coin = UserData.Instance.Coin;
        temp_target_coin = UserData.Instance.Coin;
        // No steps left ends a running coroutine's loop, and its final step then shows this same
        // total. The flag stays up until then, so an add in the same frame only retargets it.
        times_offset_coin = 0;
    }

    private void RefreshUIDiamond()
    {
        UpdateTextDiamond(UserData.Instance.Diamond);
        temp_diamond = UserData.Instance.Diamond;
        temp_target_diamond = UserData.Instance.Diamond;
        // Ends the diamond animation loop the same way the coin refresh does.
        times_offset_diamond = 0;
    }

    /// <summary>
    /// World positions of the counter icons.
    /// </summary>
    public Vector3 GetDiamondIconPosition()
    {
        return transform_diamond.position;
    }

    public Vector3 GetGoldIconPosition()
    {
        return transform_coin.position;
    }

    #endregion

    #region 协程

    private System.Collections.Generic.IEnumerator<float> Enumerator_Diamond_Update()
    {
        // Each pass waits one frame (MEC treats NegativeInfinity as the next frame), then takes
        // one step; the condition is checked again each time, so retargets and refreshes take
        // effect mid-run.
        while (is_diamond_animation_running && times_offset_diamond > 0)
        {
            yield return float.NegativeInfinity;
            times_offset_diamond--;
            temp_diamond += offset_value_diamond;
            UpdateTextDiamond(temp_diamond);
        }

        yield return float.NegativeInfinity;
        // The last frame snaps to the target, which covers any truncated remainder or a refresh.
        temp_diamond = temp_target_diamond;
        UpdateTextDiamond(temp_diamond);
        // The flag is cleared last, so the next add starts a new coroutine.
        is_diamond_animation_running = false;
    }

    private System.Collections.Generic.IEnumerator<float> Enumerator_Coin_Update()
    {
        Debug.LogWarning("2");
        // Same stepping as the diamond loop, using the coin fields.
        while (is_coin_animation_running && times_offset_coin > 0)
        {
            yield return float.NegativeInfinity;
            times_offset_coin--;
            temp_coin += offset_value_coin;
            UpdateTextCoin(temp_coin);
        }

        yield return float.NegativeInfinity;
        temp_coin = temp_target_coin;
        UpdateTextCoin(temp_coin);
        is_coin_animation_running = false;
    }

    #endregion

    #region 按钮事件

    public void InteractDiamonds()
    {
        // Opens the shop and plays the touch sound only if the shop is not already open.
        if (!DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Shop))
        {
            DialogExtension.RefreshDialog();
            DialogExtension.EnableDialog(DialogEnum.DialogId.Shop);
            AudioEnums.SoundId.Fx_Touch_Button.PlayAudioSound();
        }
    }

    public void InteractCoins()
    {
        // The coin counter opens the same shop the same way.
        if (!DialogExtension.IsDialogEnabled(DialogEnum.DialogId.Shop))
        {
            DialogExtension.RefreshDialog();
            DialogExtension.EnableDialog(DialogEnum.DialogId.Shop);
            AudioEnums.SoundId.Fx_Touch_Button.PlayAudioSound();
        }
    }

    #endregion
}
