using UnityEngine;
using UnityEngine.UI;

public class PopUpOk : PopUpBase {
    public static PopUpOk Instance {
        get { return _instance; }
    }

    private static PopUpOk _instance = null;

    public Text Text_Message;
    public Text Text_Ok;

    void Awake() {
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;

        Init();
    }

    /// <summary>
    /// Opens only from PASSIVE, so calls made while it is shown or changing state are dropped.
    /// </summary>
    public void ActivateWithMessage(string message, string okValue = "OK") {
        if (popUpState != POPUP_STATE.PASSIVE) {
            return;
        }

        Activate(true);

        Text_Ok.text = okValue;
        Text_Message.text = message;
    }

    /// <summary>
    /// Closes only when fully ACTIVE, which ignores taps during a transition.
    /// </summary>
    public void Button_Close() {
        if (popUpState != POPUP_STATE.ACTIVE) {
            return;
        }

        Hide(false);
    }
}
