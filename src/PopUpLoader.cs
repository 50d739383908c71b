/*
 * A singleton popup shows a message with a loader animation, and static calls route through the
 * single kept instance. Message shows the popup and triggers the animator's Start or End state.
 * MessageAndHide shows a message without the loader and hides it after a delay in seconds.
 * Duplicate instances destroy themselves in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpLoader : PopUpBase {
    public static PopUpLoader Instance {
        get { return _instance; }
    }

    private static PopUpLoader _instance = null;

    public Text Text_Message;
    public Animator Animation_Loader;

    void Awake() {
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;

        Init();
    }

    public static void Message(string message, bool loader) {
        // Ignored while already active, so a second message cannot replace the first.
        if (_instance.popUpState == POPUP_STATE.ACTIVE) {
            return;
        }

        _instance.Activate(true);

        _instance.Text_Message.text = message;

        if (loader) {
            _instance.Animation_Loader.SetTrigger("Start");
        }
        else {
            _instance.Animation_Loader.SetTrigger("End");
        }
    }

    public static void MessageAndHide(string message, float time) {
        // Unlike Message, this skips the state check, so it also overwrites a message already
        // shown.
        _instance.Activate(true);
        _instance.Animation_Loader.SetTrigger("End");

        _instance.Text_Message.text = message;
        
        _instance.DelayHide(time, false);
    }

    public void DelayHide(float time, bool animate) {
        StartCoroutine(AnimateOut(time, animate));
    }

    IEnumerator AnimateOut(float time, bool animate) {
        yield return new WaitForSeconds(time);
        Hide(animate);
    }
}
