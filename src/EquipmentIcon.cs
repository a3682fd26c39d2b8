using UnityEngine;

/// <summary>
/// One item kind's sprites: icons[0] is level 1.
/// </summary>
[System.Serializable]
public class EquipmentIcon
{
    [SerializeField] private Sprite[] icons;

    /// <summary>
    /// The level's sprite, the level clamped into the array; null when it is empty.
    /// </summary>
    public Sprite GetIcon(int level)
    {
        if (icons == null || icons.Length == 0) return null;
        return icons[Mathf.Clamp(level - 1, 0, icons.Length - 1)];
    }
}
