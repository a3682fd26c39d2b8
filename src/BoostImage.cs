using UnityEngine;

/// <summary>
/// The boosts' icons, indexed by BoostEnum.BoostId.
/// </summary>
[System.Serializable]
public class BoostImage
{
    [SerializeField] private Sprite[] icons;

    /// <summary>
    /// Null for an id without an icon.
    /// </summary>
    public Sprite GetIcon(BoostEnum.BoostId id)
    {
        int index = (int)id;
        return icons != null && index >= 0 && index < icons.Length ? icons[index] : null;
    }
}
