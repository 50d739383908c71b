/*
 * Shows the localized store price and the crystal amount for one in-app product picked in the
 * inspector, looking up its action data once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemInAppProduct : MonoBehaviour
{
	[SerializeField]
	InAppProduct inAppProduct;
	[SerializeField]
	Text
		Text_Price;
	[SerializeField]
	Text
		Text_Crystals;

	DataInAppAction _inApp;

	//--------------------------------------
	// Start
	//--------------------------------------
	void Start()
	{
		_inApp = ManagerGame.Instance.GetDataInAppAction(inAppProduct);

		UpdateUI();
	}

	//--------------------------------------
	// UpdateUI
	//--------------------------------------
	void UpdateUI()
	{
		DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp(_inApp.product);
		Text_Price.text = dataInApp.localizedPrice;

		DataInAppAction dataInAppAction = ManagerGame.Instance.GetDataInAppAction(_inApp.product);
		// The crystal count is the value of the first entry in the action's ArrayDataPrice; an
		// empty array throws here.
		Text_Crystals.text = dataInAppAction.ArrayDataPrice[0].value.ToString();
	}

	//--------------------------------------
	//--------------------------------------
	public DataInAppAction InApp { get { return _inApp; } }
}
