using System;
using System.Text;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Item tweens (each calls back when it ends) and small game helpers.
/// </summary>
public static class Helper
{
    // Indexed by AbilityEnum.AbilityId.
    private static readonly string[] AbilityNames = { "无", "吸血", "伤害", "防御", "暴击率", "暴击伤害", "金币收益", "攻速" };

    /// <summary>
    /// A short scale pop from 0 to 1.
    /// </summary>
    public static void FxPutNode(Transform node, Action on_completed = null)
    {
        node.localScale = Vector3.zero;
        node.DOScale(1f, VariablesEnums.AnimationDurationShake).SetEase(Ease.OutBack)
            .OnComplete(() => on_completed?.Invoke());
    }

    public static void FxMoveNode(Vector2 position, Transform node, Action on_completed)
    {
        node.DOMove(position, VariablesEnums.AnimationDurationShake).OnComplete(() => on_completed?.Invoke());
    }

    /// <summary>
    /// The held item flies onto the target's position.
    /// </summary>
    public static void FxMergeTwo(Vector2 position_target, Transform hold, Transform target, Action on_completed)
    {
        hold.DOMove(position_target, VariablesEnums.AnimationDurationShake).OnComplete(() => on_completed?.Invoke());
    }

    /// <summary>
    /// A coin or diamond flies to its counter.
    /// </summary>
    public static void Fx2DMoveTo(Vector3 target, Transform node, Action on_completed)
    {
        node.DOMove(target, VariablesEnums.AnimationDurationFade).OnComplete(() => on_completed?.Invoke());
    }

    public static bool IsMatchRandom(float rate) => Random.value < rate;

    /// <summary>
    /// One line per ability: its name and value; empty for null or none.
    /// </summary>
    public static string GetTextDescriptionAbility(Ability[] abilities)
    {
        if (abilities == null || abilities.Length == 0) return "";
        var text = new StringBuilder();
        foreach (var ability in abilities)
        {
            var name = ability.id >= 0 && ability.id < AbilityNames.Length ? AbilityNames[ability.id] : ((AbilityEnum.AbilityId)ability.id).ToString();
            text.AppendLine($"{name} +{ability.value}");
        }
        return text.ToString().TrimEnd();
    }
}
