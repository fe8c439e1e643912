/*
 * Writes the sibling Slider's value to a Text with two decimals every physics step; 0.5 shows as
 * 0.50.
 */
using UnityEngine;
using UnityEngine.UI;
public class VisiableSlideValue : MonoBehaviour
{
    public Text visiableValueText;
    void FixedUpdate()
    {
        visiableValueText.text=GetComponent<Slider>().value.ToString("#0.00");
    }
}
