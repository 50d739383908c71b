/*
 * Shows one log line and tints its background by message type: light grey, yellow or red.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowMessage : MonoBehaviour
{

    public Text Text_Message;
    public Image Image_Back;

    public void SetMessage(string message, Message_Type type)
    {
        Text_Message.text = message;

        // A type outside these three leaves the background colour unchanged.
        if (type == Message_Type.MESSAGE)
        {
            Image_Back.color = new Color(233f / 255f, 233f / 255f, 233f / 255f);
        }
        else if (type == Message_Type.WARNING)
        {
            Image_Back.color = new Color(255f / 255f, 241f / 255f, 47f / 255f);
        }
        else if (type == Message_Type.ERROR)
        {
            Image_Back.color = new Color(255f / 255f, 0f / 255f, 0f / 255f);
        }
    }

}
