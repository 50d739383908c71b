/*
 * Labels the handle of a Slider "OFF" when its value is exactly 0 and "ON" otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderSettings : MonoBehaviour
{
    [SerializeField] private Text Text_Handle;

    private Slider slider;

    private void Start()
    {
        slider = GetComponent<Slider>();
        // The listener is added in Start, so the label starts tracking the slider from then on.
        slider.onValueChanged.AddListener(OnValueChanged);

        UpdateUI();
    }

    private void OnValueChanged(float value)
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        if(slider.value == 0)
        {
            Text_Handle.text = "OFF";
        }
        else
        {
            Text_Handle.text = "ON";
        }
    }
}
