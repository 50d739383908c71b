/*
 * Offers one boost as a permanent purchase. Show stores the boost, then picks an icon sprite and
 * an in-app action by its BoostID, then activates the panel. The buy button opens a processing
 * status and starts buying that action's product. While the panel is enabled it listens to the
 * ManagerPurchase success and failure callbacks. A success for the matching product makes the
 * boost permanent, plays ScaleOut and raises CanvasPanels.OnPermanentBoostPurchased.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPermanentBoost : MonoBehaviour
{
	[SerializeField] private Image Image_Icon;

	private DataBoost _boost;
	private DataInAppAction _dataInAppAction;

	public void Show(DataBoost boost)
	{
		_boost = boost;
		SetIcon();
        // Activation runs OnEnable, so the purchase callbacks are subscribed only after the
        // product to match has been set.
        gameObject.SetActive(true);
	}

	/// <summary>
	/// A BoostID other than these four leaves both the icon and _dataInAppAction unchanged.
	/// </summary>
	private void SetIcon()
	{
		if (_boost.BoostID == Boosts.X2)
		{
			Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other("shop_boost_x2");
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction(InAppProduct.Permanent_2X);
		}
		else if (_boost.BoostID == Boosts.BIGWAND)
		{
			Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other("shop_boost_bigwand");
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction(InAppProduct.Permanent_BIGWAND);
		}
		else if (_boost.BoostID == Boosts.SHIELD)
		{
			Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other("shop_boost_shield");
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction(InAppProduct.Permanent_SHIELD);
		}
		else if (_boost.BoostID == Boosts.POWERSHOT)
		{
			Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other("shop_boost_powershot");
			_dataInAppAction = ManagerGame.Instance.GetDataInAppAction(InAppProduct.Permanent_POWERSHOOT);
		}
	}

    public void Trigger_ButtonClick_BuyPermanentBoost()
    {
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
		ManagerPurchase.BuyProduct(_dataInAppAction.product);
    }

	private void OnEnable()
	{
		ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProcessPurchase;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;
	}
	/// <summary>
	/// Each handler added in OnEnable is removed here, so a hidden panel stops reacting to
	/// purchases.
	/// </summary>
	private void OnDisable()
	{
		ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProcessPurchase;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
	}
	/// <summary>
	/// The Successful status opens for any purchased product, but only the product of this panel's
	/// action makes the boost permanent and closes the panel.
	/// </summary>
	public void CallBack_ProcessPurchase(InAppProduct inAppProduct)
	{
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);

		if (_dataInAppAction.product == inAppProduct)
		{
			_boost.MakePermanent();

			GetComponent<Animator>().SetTrigger("ScaleOut");

			if (CanvasPanels.OnPermanentBoostPurchased != null)
			{
				CanvasPanels.OnPermanentBoostPurchased(_boost);
			}
		}
	}
	/// <summary>
	/// The status is chosen only by current reachability; the product and the reason are not used.
	/// </summary>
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
}
