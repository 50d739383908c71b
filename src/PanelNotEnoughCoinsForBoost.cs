/*
 * Offers the coin pack for buying boosts and shows its coin amount and store price. The panel
 * subscribes to purchase callbacks only while enabled and closes itself when that product is
 * reported as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNotEnoughCoinsForBoost : MonoBehaviour {

	public Text Text_Coins;
	public Text Text_Price;

	private DataInAppAction _dataInAppAction;

	void OnEnable () {

		// Subscriptions are paired with the removals in OnDisable, so each enable adds exactly one
		// handler of each kind.
		ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProcessPurchase;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;

		_dataInAppAction = ManagerGame.Instance.GetDataInAppAction (InAppProduct.REVIVE_PURCHASECOINS);

		// Coins are totalled across all price entries of the REVIVE_PURCHASECOINS action.
		int coins = 0;
		for (int i = 0; i < _dataInAppAction.ArrayDataPrice.Count; i++) {
			coins += _dataInAppAction.ArrayDataPrice [i].value;
		}

		Text_Coins.text = coins.ToString ();

		DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp (_dataInAppAction.product);
		Text_Price.text = dataInApp.localizedPrice;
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

		// The success status is shown for any purchased product, but the panel closes only for its
		// own product.
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.Successful);

		if (_dataInAppAction.product == inAppProduct) {
			GetComponent<Animator> ().SetTrigger ("ScaleOut");
		}
	}

	private void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason){

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.NoConnection);
		} else {
			CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open (PanelInAppPurchaseStatus.EState.Failed);
		}
	}
}
