/*
 * Shows a pooled floating combat number. It picks a colour from the text and the position, places
 * and shows the object, pulses its scale, raises it one unit over 0.35 seconds, and then returns
 * it to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class VFXNumberDisplay : MonoBehaviour
{
    [SerializeField] private PoolFxComponent pool;
    [SerializeField] private TMPro.TextMeshPro text_number;

    private Color blueColor = new Color(0f, 0.8117647f, 1f);

    public void Enable(Vector2 position, string value)
    {
        switch (value)
        {
            case "躲避":
                text_number.color = blueColor;
                break;

            case "格挡":
                text_number.color = Color.Lerp(Color.yellow, Color.red, 0.5f);
                break;

            default:
                // Text containing "暴击" is yellow. Other text is red left of x = 0 and white
                // elsewhere.
                if (value.Contains("暴击")) 
                {
                    text_number.color = Color.yellow;
                    break;
                }
                if (position.x < 0f) 
                {
                    text_number.color = Color.red;
                }
                else 
                {
                    text_number.color = Color.white;
                }
                // Objects whose name contains "_VFX hp number" are always white, whatever their
                // position.
                if (gameObject.name.Contains("_VFX hp number")) 
                {
                    text_number.color = Color.white;
                }
                break;
        }


        text_number.text = value;
        transform.position = position;
        // Scale is reset because a pooled object still holds the 0.8 from its last use.
        transform.localScale = Vector3.one;

        if (transform.gameObject.activeSelf == false) transform.gameObject.SetActive(true);

        // The two scale tweens run back to back, 1.2 then 0.8 at 0.175 seconds each, and together
        // last as long as the rise.
        transform.DOScale(1.2f, 0.175f);
        transform.DOScale(0.8f, 0.175f).SetDelay(0.175f);

        // DOMOVE Y
        transform.DOMoveY(position.y + 1f, 0.35f).OnComplete(() =>
        {
            pool.ReturnPools();
        });
    }
}
