/*
 * Shows how much time a totem boost has left, as whole-number text and an image fill of time over
 * maxTime. The object is hidden whenever no time is left.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotemItem : MonoBehaviour
{
    public Image BoostSlider;
    public Text BoostText;
    public string TotemName = string.Empty;

    void Awake()
    {
        // Starts hidden until SetTotemTime reports positive time.
        gameObject.SetActive(false);
    }

    public void SetTotemTime(float time, float maxTime)
    {
        if (BoostText)
        {
            BoostText.text = time.ToString("#0");
        }

        if(BoostSlider && maxTime > 0f)
        {
            // For example, 15 of 60 gives a fill of 0.25. A maxTime of zero or less leaves the
            // fill unchanged.
            BoostSlider.fillAmount = time / maxTime;
        }

        SetActive(time > 0f);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
