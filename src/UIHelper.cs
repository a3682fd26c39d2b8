using UnityEngine;

public class UIHelper : MonoBehaviour
{
    [SerializeField] private RectTransform transform_for_zone_safe;
    [SerializeField] private Canvas canvas;

    private void Awake()
    {
        UpdateSafeZone();
    }

    /*
     The notch in the iPhone X is outside of the view area of the device. 
     Sticking your Canvas panel to this area will result in blocking the user's access to certain functions.
     */
    private void UpdateSafeZone()
    {
        Rect safeZone = Screen.safeArea; // Get safe zone devices ( iPhone X ...)

        Vector2 anchorMin = safeZone.position;
        Vector2 anchorMax = safeZone.position + safeZone.size;

        // Ratio referral location between screen points and canvas size.
        anchorMin.x /= canvas.pixelRect.width;
        anchorMin.y /= canvas.pixelRect.height;

        anchorMax.x /= canvas.pixelRect.width;
        anchorMax.y /= canvas.pixelRect.height;

        transform_for_zone_safe.anchorMin = anchorMin;
        transform_for_zone_safe.anchorMax = anchorMax;
    }
}
