/*
 * Feedback form that posts a typed message to a web endpoint. OnEnable resets the panel so only
 * the input content shows. Send ignores an empty message, otherwise shows the sending label, hides
 * the input and starts the request coroutine. When the request ends, a network or HTTP error shows
 * the error label and restores the input after 0.8 seconds; success shows thanks and disables the
 * panel after 0.9 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PanelSuggestIdea : MonoBehaviour
{
    public Text Text_Message;
    public GameObject Text_Thanks;
    public GameObject Text_Sending;
    public GameObject Text_Error;
    public GameObject Content;

    void Start()
    {
		
	}

    void OnEnable()
    {
        Text_Thanks.gameObject.SetActive(false);
        Text_Sending.gameObject.SetActive(false);
        Text_Error.gameObject.SetActive(false);
        Content.SetActive(true);
        Text_Message.text = string.Empty;
    }

    public void Trigger_ButtonClick_Send()
    {
        // With an empty message nothing happens and the input stays visible.
        if (Text_Message.text.Length == 0)
        {
            return;
        }
        Text_Sending.gameObject.SetActive(true);
        Content.SetActive(false);
        StartCoroutine(Request());
    }

    IEnumerator Request()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", "Magic_Hero_2");
        // The message is prefixed with the operating system, device model and device name, each
        // set off by " | ".
        string message = "| " + SystemInfo.operatingSystem + " | " + SystemInfo.deviceModel + " | " + 
            SystemInfo.deviceName + " | " + Text_Message.text;
        form.AddField("message", message);

        UnityWebRequest www = UnityWebRequest.Post("http://www.studio.example/api/feedback", form);
        // Yielding the send operation resumes the coroutine only once the request has finished.
        yield return www.Send();

        Text_Thanks.gameObject.SetActive(false);
        Text_Sending.gameObject.SetActive(false);
        Text_Error.gameObject.SetActive(false);

        // Network and HTTP errors show the error text and bring the form back; a success closes
        // the panel.
        if (www.isNetworkError || www.isHttpError)
        {
            Text_Error.gameObject.SetActive(true);
            ManagerTime.Instance.Delay(0.8f, () => {
                Content.SetActive(true);
            });
        }
        else
        {
            Text_Thanks.gameObject.SetActive(true);
            ManagerTime.Instance.Delay(0.9f, () =>
            {
                this.gameObject.SetActive(false);
            });
        }
        // The delayed callbacks do not use the request, so it can be disposed right away.
        www.Dispose();
    }
}
