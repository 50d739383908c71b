/*
 * Shop panel that fills the remove-ads offer labels from game data and turns button clicks into
 * either a store purchase through ManagerPurchase or an in-game trade of crystals for coins. Store
 * outcomes arrive later through ManagerPurchase callbacks, which are subscribed in OnEnable and
 * removed in OnDisable, so only an enabled panel reacts to them. Each outcome reopens the purchase
 * status panel in a matching state. Coin trades settle at once: ManagerGame checks the crystal
 * balance, then the player's balances change and analytics records both movements.
 */
#define LOG_ON
#define ERROR_ON

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;

public class PanelShop : SceneBase
{
    public Text Text_Crystals;
    public Text Text_Coins;
    public Text Text_Price;

    void Start()
    {
        DataInAppAction inAppAction = ManagerGame.Instance.GetDataInAppAction(InAppProduct.PACK_REMOVEADS);
        // The action's price array must hold at least three entries; index 1 gives the gem count
        // and index 2 the coin count shown here.
        Text_Crystals.text = inAppAction.ArrayDataPrice[1].value + " GEMS";
        Text_Coins.text = inAppAction.ArrayDataPrice[2].value + " COINS";
        Text_Price.text = inAppAction.LocalizedPrice;
    }
    private void OnEnable()
    {
        // Register callbacks.
        ManagerPurchase.Instance.CallBack_OnInitialized += CallBack_OnInitialized;
        ManagerPurchase.Instance.CallBack_OnInitializeFailed += CallBack_OnInitializeFailed;
        ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;
        ManagerPurchase.Instance.CallBack_Restored += CallBack_Restored;
    }
    /// <summary>
    /// Removing the same method groups detaches the handlers, so the singleton stops calling this
    /// panel while it is inactive.
    /// </summary>
    private void OnDisable()
    {
        // De register callbacks.
        ManagerPurchase.Instance.CallBack_OnInitialized -= CallBack_OnInitialized;
        ManagerPurchase.Instance.CallBack_OnInitializeFailed -= CallBack_OnInitializeFailed;
        ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
        ManagerPurchase.Instance.CallBack_Restored -= CallBack_Restored;
    }
    private void OnDestroy()
    {
    }
    private void CallBack_OnInitialized()
    {
    }
    private void CallBack_OnInitializeFailed(string error)
    {
    }
    /// <summary>
    /// Any purchased product opens the success state, whichever button started the purchase.
    /// </summary>
    private void CallBack_ProductPurchased(InAppProduct inAppProduct)
    {
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
    }
    private void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason)
    {
        // Only the device's reachability picks the message; the product and reason arguments are
        // not read.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
        }
        else
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Failed);
        }
    }
    public void Trigger_ButtonClick_BuyProduct(ShopItemInAppProduct product)
    {
        // The processing state is shown before the store request, and the later callbacks open the
        // panel again with the outcome.
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        ManagerPurchase.BuyProduct(product.InApp.product);
        ManagerSounds.PlayEffect("fx_crystal1");
    }
    public void Trigger_ButtonClick_BuyCoins(ShopItemCoins product)
    {
        // Crystals are taken in the CAN_BUY branch by SubCrystals; any state other than the two
        // handled cases does nothing.
        BuyState buyState = ManagerGame.Instance.TryToBuyByCrystals(product.ShopCoins.crystals);
        switch (buyState)
        {
            case BuyState.CAN_BUY:
                // Give him coins.
                ManagerGame.Instance.Player.AddCoins(product.ShopCoins.coins);
                ManagerGame.Instance.Player.SubCrystals(product.ShopCoins.crystals);
                CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
                // Play fx.
                ManagerSounds.PlayEffect("fx_addcoins");
                // Both events share the "CoinShop" source and the item's coinsID, so trading 10
                // crystals for 500 coins logs a removal of 10 and an addition of 500.
                ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.ShopCoins.crystals, "CoinShop", product.coinsID.ToString());
                ManagerAnalytics.Analytics_ResourceAdd("Coins", product.ShopCoins.coins, "CoinShop", product.coinsID.ToString());
                break;
            case BuyState.NO_MONEY:
                // The static delegate may have no subscribers, hence the null check before calling
                // it.
                if (Shop.OnProductPurchaseNotEnoughCrystals != null)
                {
                    Shop.OnProductPurchaseNotEnoughCrystals();
                }
                ManagerSounds.PlayEffect("fx_coins1");
                break;
        }
    }
    private void CallBack_Restored(bool restored)
    {
    }
    public void Trigger_ButtonClick_BuyRemoveAds()
    {
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        // The product is fixed here rather than read from a clicked shop item.
        ManagerPurchase.BuyProduct(InAppProduct.PACK_REMOVEADS);
        ManagerSounds.PlayEffect("fx_crystal1");
    }
    public void Trigger_ButtonClick_EarnFreeCoins()
    {
        ManagerSounds.PlayEffect("fx_buttonclick");

        PanelRewards panelRewards = PanelRewards.Instance;
    }
    public void Trigger_ButtonClick_RestorePurchases()
    {
        ManagerSounds.PlayEffect("fx_buttonclick");
    }
}
