/*
 * Drives the in-game HUD: the level label, the level progress bar, a boss notice with its release
 * button, and a row of icons for active boosts. On Awake it creates an empty list of displayed
 * boosts and subscribes to RefreshBoost. Each event brings one boost id's icon in line with
 * Contains.isBoostOn. Boss release is gated by is_enabled_release_boss.
 */
using static AudioEnums;
using DG.Tweening;
using static PoolEnums;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

#region UIPlay

public class UIPlay : MonoBehaviour
{
    #region DISPLAY

    [SerializeField]

    private Image img_lvl_process_bar;
    [SerializeField]

    private Transform tf_boss_notice;

    [SerializeField]

    private Text txt_lvl_process;

    [SerializeField]
    private Transform transform_boost;
    [SerializeField]
    private BoostImage boost_sub_image;

    #endregion
    #region BOSS
    /// <summary>
    /// True blocks InteractReleaseBoss. DisableNoticeBoss sets it, and EnableNoticeBoss clears it.
    /// It starts false, so release is allowed until DisableNoticeBoss first runs.
    /// </summary>
    private bool is_enabled_release_boss;
    #endregion

    /// <summary>
    /// Holds at most one entry per boost id, since an entry is added only when no entry for that id
    /// was found.
    /// </summary>
    private List<BoostDisplay> boost_display;

    private System.Action<object> refresh_boost_event;

    #region BUILT IN

    private void Awake()
    {
        Init();
        InitEvent();
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }
    #endregion
    #region INIT

    private void Init()
    {
        boost_display = new List<BoostDisplay>();
    }
    #endregion
    #region EVENT
    
    private void InitEvent()
    {
        ActionEnums.ActionID.RefreshBoost.RegisterActionEvent(refresh_boost_event = delegate (System.Object param)
        {
            EventBoost((int)param);
        });
    }

    private void RemoveEvent()
    {
        ActionEnums.ActionID.RefreshBoost.RemoveActionEvent(refresh_boost_event);
    }

    /// <summary>
    /// If the id already has an icon, it is removed only when the boost is now off: pooled icons go
    /// back to the pool, others are destroyed. An icon whose boost is still on is left alone. If
    /// the id has no icon and the boost is on, a pooled Boost_Icon gets that boost's sprite, is put
    /// under transform_boost at unit scale and recorded. When no pooled icon or Image is available,
    /// nothing is recorded, so a later event for the id tries again.
    /// </summary>
    private void EventBoost(int id)
    {
        BoostEnum.BoostId boost_id = (BoostEnum.BoostId)id;
        for (int i = 0; i < boost_display.Count; i++)
        {
            if (boost_display[i].id == boost_id)
            {
                if (!Contains.isBoostOn(boost_id))
                {
                    PoolGlobalComponent pool = boost_display[i].boost_transform.GetComponent<PoolGlobalComponent>();
                    if (pool != null)
                    {
                        pool.ReturnPools();
                    }
                    else
                    {
                        Destroy(boost_display[i].boost_transform.gameObject);
                    }
                    boost_display.RemoveAt(i);
                }
                return;
            }
        }
        if (Contains.isBoostOn(boost_id))
        {
            Transform display = PoolGlobalExtension.GetPool(PoolGlobalId.Boost_Icon);
            if (display == null)
            {
                return;
            }
            Image pool_image = display.GetComponent<Image>();
            if(pool_image == null)
            {
                return;
            }
            pool_image.sprite = boost_sub_image.GetIcon(boost_id);
            display.SetParent(transform_boost);
            display.localScale = Vector3.one;
            display.gameObject.SetActive(true);
            boost_display.Add(
                new BoostDisplay
                {
                    id = boost_id,
                    boost_transform = display
                }
            );
        }
    }
    #endregion

    public void UpdateLevel(int level)
    {
        txt_lvl_process.text = string.Format(AppLanguages.Text_lv2, level);
    }
    public void UpdateProcess(int value, int max_value, bool is_use_animation = true)
    {
        if (is_use_animation)
        {
            // Finishing any running fill tween first means the new tween starts from that tween's
            // end value rather than from a half-filled bar.
            img_lvl_process_bar.DOComplete();
            // The fill is value over max_value as a float, so 3 of 4 gives 0.75.
            img_lvl_process_bar.DOFillAmount((float)value / max_value, VariablesEnums.FillAmountDurationFade);
        }
        else
        {
            img_lvl_process_bar.fillAmount = (float)value / max_value;
        }
    }

    public Vector3 GetPositionIconBoss()
    {
        return tf_boss_notice.position;
    }

    /// <summary>
    /// Returns the gate flag, which is true once the notice has been hidden through
    /// DisableNoticeBoss.
    /// </summary>
    public bool IsBossEnabled()
    {
        return is_enabled_release_boss;
    }

    public void EnableNoticeBoss()
    {
        if (!tf_boss_notice.gameObject.activeSelf)
        {
            tf_boss_notice.gameObject.SetActive(true);
        }
        is_enabled_release_boss = false;
    }
    public void DisableNoticeBoss()
    {
        if (tf_boss_notice.gameObject.activeSelf)
        {
            tf_boss_notice.gameObject.SetActive(false);
        }
        is_enabled_release_boss = true;
    }
    /// <summary>
    /// Ignored while the gate is set, so repeated presses release the boss only once. The notice is
    /// hidden, which sets the gate, before GameManager enables the boss.
    /// </summary>
    public void InteractReleaseBoss()
    {
        if (is_enabled_release_boss)
        {
            return;
        }
        DisableNoticeBoss();
        GameManager.Instance.EnableBoss();
        SoundManagerExtension.PlayAudioSound(SoundId.Fx_Touch_Button);
    }

    /// <summary>
    /// Pairs a boost id with the icon transform shown for it, so EventBoost can find and remove the
    /// icon later.
    /// </summary>
    public struct BoostDisplay
    {
        public BoostEnum.BoostId id;
        public Transform boost_transform;
    }
}

#endregion
