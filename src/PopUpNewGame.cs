#if UNITY_EDITOR
	#define LOG_ON
	#define ERROR_ON
#elif TEST_BUILD
	#define LOG_ON
	#define ERROR_ON
#endif

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpNewGame : MonoBehaviour
{
    [SerializeField]
    private Image Image_Background;
    [SerializeField]
    private Animator AnimatorPopUp;
    [SerializeField]
    private GameObject GO_CloseButton;
    
	public string urlToGo;

    void Start()
    {
	}

    void OnEnable()
    {
        GO_CloseButton.SetActive(false);
        StartCoroutine(ShowCloseButtonDelayedCoroutine());
    }

    IEnumerator ShowCloseButtonDelayedCoroutine()
    {
        yield return new WaitForSeconds(3);
        GO_CloseButton.SetActive(true);
    }

    public void Trigger_ButtonClick_Close()
    {
        this.gameObject.SetActive(false);
        PlayerPrefs.SetInt("NewGamePopUpShown", PlayerPrefs.GetInt("NewGamePopUpShown") + 1);
    }

    public void Trigger_ButtonClick_GoTo()
    {
        PlayerPrefs.SetInt("NewGamePopUpShown", PlayerPrefs.GetInt("NewGamePopUpShown") + 1);
        this.Trigger_ButtonClick_Close();
        Application.OpenURL(this.urlToGo);
    }
}
