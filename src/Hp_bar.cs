using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The hero's HP bar: an Image whose fill follows the HP.
/// </summary>
public class Hp_bar : MonoBehaviour
{
    [SerializeField] private Image image_fill = default;

    /// <summary>
    /// Tweens the fill to fill (0..1) over VariablesEnums.FillAmountDurationFade, or sets it at
    /// once when is_instant. A running fill tween is finished first.
    /// </summary>
    public void DoFill(float fill, bool is_instant = false)
    {
        if (image_fill == null) return;

        image_fill.DOComplete();
        if (is_instant)
        {
            image_fill.fillAmount = fill;
            return;
        }
        image_fill.DOFillAmount(fill, VariablesEnums.FillAmountDurationFade);
    }
}
