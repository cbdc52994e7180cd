using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar of total segments of which Fill are lit, shown as the fill of an image.
/// </summary>
public class Bar : MonoBehaviour
{
    public int total = 10;
    public Image fillImage;

    int fill;

    public int Fill
    {
        get
        {
            return fill;
        }
        set
        {
            fill = Mathf.Clamp(value, 0, total);
            if (fillImage)
            {
                fillImage.fillAmount = total > 0 ? (float)fill / total : 0;
            }
        }
    }

    public void Initialize()
    {
        Fill = 0;
    }
}
