#if UNITY_EDITOR
	#define LOG_ON
	#define ERROR_ON
#elif TEST_BUILD
	#define LOG_ON
	#define ERROR_ON
#endif

using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSpecialOffer : MonoBehaviour
{
    [SerializeField]
    private Animator animatorSpecialOffer;
    [SerializeField]
    private Image Image_Background;
    [SerializeField]
    private Text Text_Price;
    [SerializeField]
    private Transform Loader;

    public GameObject Button_Buy;

    private DataInAppAction _inAppAction;
    private string _imageURL;

    void Start()
    {
	}

    void OnEnable()
    {
        ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;

        Button_Buy.SetActive(false);
        Image_Background.color = new Color(0, 0, 0, 0);
        Loader.gameObject.SetActive(true);

        iTween.Stop(Loader.gameObject);
        
        iTween.ValueTo(Loader.gameObject, iTween.Hash(
            "from", 0f,
            "to", 35f,
            "time", 0.2f,
            "loopType", "pingPong",
            "easetype", iTween.EaseType.linear,
            "onupdate", new System.Action<float>((float newValue) => {
                Loader.eulerAngles = Vector3.forward * newValue;
            }),
            "onComplete", new System.Action(() => {

            })
        )
        );

        _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
        ManagerAnalytics.Analytics_NewDesignEvent("SpecialOffer:Loaded:" + this._inAppAction.product.ToString());
        this.Init(_inAppAction);
    }

    void OnDisable()
    {
        Loader.gameObject.SetActive(false);
        iTween.Stop(Loader.gameObject);
        ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
    }

    public void Trigger_ButtonClick_Close()
    {
        animatorSpecialOffer.SetTrigger("ScaleOut");
    }

    private void CallBack_ProductPurchased(InAppProduct inAppProduct)
    {
        if (this._inAppAction.product == inAppProduct)
        {
            ManagerAnalytics.Analytics_NewDesignEvent("SpecialOffer:Purchased:" + this._inAppAction.product.ToString());
            Trigger_ButtonClick_Close();
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
        }
    }
    private void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
        }
        else
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Failed);
        }
    }

    IEnumerator LoadBackgroundImageCoroutine()
    {
        Texture2D tex = new Texture2D(0, 0);
        WWW www = new WWW(_imageURL);
        yield return www;
        tex = www.texture;
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        this.Image_Background.sprite = sprite;
        this.Image_Background.color = Color.white;
        this.Button_Buy.SetActive(true);
        this.Loader.gameObject.SetActive(false);
        iTween.Stop(Loader.gameObject);
    }

    public void Init(DataInAppAction inAppAction)
    {
        this._inAppAction = inAppAction;
        string[] product = inAppAction.product.ToString().Split('_');
        this._imageURL = "https://www.studio.example/static/banners/" + product[product.Length - 1] + ".png";
        this.Text_Price.text = _inAppAction.LocalizedPrice;
        PanelsManager.Instance.StartCoroutine(LoadBackgroundImageCoroutine());
    }

    public void Trigger_ButtonClick_BuySpecialOffer()
    {
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        ManagerPurchase.BuyProduct(this._inAppAction.product);
    }
}
