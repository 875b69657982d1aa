using UnityEngine;
using UnityEngine.UI;

public class HouseHealthBarController : MonoBehaviour
{
    public House connectedHouse;
    public Image foregroundBarImage;
    public RectTransform foregroundBarImageRectTransform;
    public float maxHealthValue = 100;
    public float maxForegroundImageWidth = 500;
    // Update will set the width of the foreground image based on how much health the House has.
    void Update ()
    {
        // Health scales to bar width, e.g. 50 of 100 gives 250 of 500 units; health above the
        // maximum is capped at full width.
        float value = ((connectedHouse.health * maxForegroundImageWidth) / maxHealthValue);
        if (value > maxForegroundImageWidth)
        {
            value = maxForegroundImageWidth;
        }
        // Height is kept from the current rect.
        foregroundBarImageRectTransform.sizeDelta = new Vector2 (value, foregroundBarImageRectTransform.rect.height);
    }
}
