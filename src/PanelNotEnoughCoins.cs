/*
 * Offers a coin-pack purchase to revive. The product depends on whether ads are on. The panel
 * listens to ManagerPurchase only while enabled and revives through SceneGame when the matching
 * product is reported as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNotEnoughCoins : MonoBehaviour {

	public Text Text_Coins;
	public Text Text_Price;
	public Text Text_Header;

	public RectTransform Container_ReviveCoins;
	public GameObject Banner_RemoveAds;


	private DataInAppAction _dataInAppAction;

	void Start(){

	}

	void OnEnable () {

		// Handlers are added here and removed in OnDisable. Re-enabling the panel therefore does
		// not stack duplicate subscriptions.
		ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProcessPurchase;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;

		if (ManagerAds.Instance.adsOn) {
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction (InAppProduct.REVIVE_PURCHASE1);
			Banner_RemoveAds.SetActive (true);

			// With ads on, the remove-ads banner is shown and the coins block stays at the origin.
			// Without ads, the banner is hidden and the block moves 156 units left.
			Container_ReviveCoins.anchoredPosition = new Vector2(0,0);
		} else {
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction (InAppProduct.REVIVE_PURCHASE2);
			Banner_RemoveAds.SetActive (false);

			Container_ReviveCoins.anchoredPosition = new Vector2(-156,0);
		}

		// The displayed coin amount is the sum of every price entry. For example, entries of 100
		// and 50 show "150".
		int coins = 0;
		for (int i = 0; i < _dataInAppAction.ArrayDataPrice.Count; i++) {
			coins += _dataInAppAction.ArrayDataPrice [i].value;
		}

		Text_Coins.text = coins.ToString ();

		DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp (_dataInAppAction.product);
		Text_Price.text = dataInApp.localizedPrice;
		Text_Header.text = InAppValue.GetInApp (_dataInAppAction.product).InAppName;
	}

	public void Trigger_ButtonClick_Buy(){

		ManagerPurchase.BuyProduct (_dataInAppAction.product);

		GetComponent<Animator> ().SetTrigger ("ScaleOut");

		ManagerSounds.PlayEffect ("fx_addcoins");
	}

	public void Trigger_ButtonClick_Close(){

		GetComponent<Animator> ().SetTrigger ("ScaleOut");
	}

	void OnDisable(){

		ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProcessPurchase;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
	}

	public void CallBack_ProcessPurchase(InAppProduct inAppProduct){

		// The success status opens for any product reported, but the revive and close happen only
		// when it is the product offered here.
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.Successful);

		if (_dataInAppAction.product == inAppProduct) {

			SceneGame.Instance.Revive ();

			GetComponent<Animator> ().SetTrigger ("ScaleOut");
		}
	}

	private void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason){

		// A failure is reported as a missing connection when the device has no network, and as a
		// generic failure otherwise.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.NoConnection);
		} else {
			CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.Failed);
		}
	}
}
