/*
 * Shows a saved alert state on an alert transform: 0 hides it, 1 shows it at full size, and 2
 * pulses it through an iTween value tween whose per-frame callback rescales it. The state is read
 * from PlayerPrefs on Awake, and a click clears it to 0 both on screen and in storage.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonOther : MonoBehaviour
{
    public float fadeSpeed;
    public Transform GO_Alert;

    private void Awake()
    {
        // A missing key reads as 0, so the alert starts hidden.
        var state = PlayerPrefs.GetInt("othersState");
        SetState(state);
    }

    public void Button_Click()
    {
        SetState(0);
        PlayerPrefs.SetInt("othersState", 0);
    }

    public void SetState(int state)
    {
        if (state == 0)
        {
            iTween.Stop(gameObject);
            GO_Alert.localScale = new Vector3(0, 0, 0);
        }
        else if (state == 1)
        {
            iTween.Stop(gameObject);
            GO_Alert.localScale = new Vector3(1, 1, 1);
        }
        else if (state == 2)
        {
            this.GO_Alert.localScale = new Vector3(0, 0, 0);
            Hashtable hashTableLocalScale = new Hashtable();
            hashTableLocalScale.Add("from", 0.8f);
            hashTableLocalScale.Add("to", 1.2f);
            hashTableLocalScale.Add("time", fadeSpeed);
            // Ping-pong sweeps the scale from 0.8 to 1.2 and back, with each leg taking fadeSpeed
            // seconds.
            hashTableLocalScale.Add("loopType", iTween.LoopType.pingPong);
            hashTableLocalScale.Add("onupdate", "TweenedSomeValue");
            iTween.ValueTo(gameObject, hashTableLocalScale);
        }
    }

    public void TweenedSomeValue(float val)
    {
        this.GO_Alert.localScale = new Vector3(val, val, val);
    }
}
