/*
 * Count badge: shows the number and hides the whole object when the value is zero or negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationItem : MonoBehaviour
{
    public Text Text_Value;

    public void SetValue(int value)
    {
        Text_Value.text = value.ToString();

        if (value > 0)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
