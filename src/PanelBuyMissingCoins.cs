/*
 * Popup that converts crystals into the coins missing for a purchase, then resumes that purchase.
 * Each Open variant records the source (product, boost or revive) and the amounts. The buy button
 * moves the currency, logs both sides to analytics and continues the matching purchase. It then
 * fires CallBack_Bought and plays the scale-out animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyMissingCoins : MonoBehaviour
{
    private enum MissingCoinsType { PRODUCT, BOOST, REVIVE }
    /// <summary>
    /// Set by the last Open call, and it alone decides which purchase resumes; OpenRevive leaves
    /// _product and _boostView as they were.
    /// </summary>
    private MissingCoinsType missingCoinsType;

    [SerializeField]
    Text Text_Crystals;

    [SerializeField]
    Text Text_Coins;

    DataProduct _product;

    BoostView _boostView;

    int _crystals;
    int _coins;

    public Action CallBack_Bought;

    public void Open(DataProduct product, int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.PRODUCT;
        _product = product;
        _crystals = crystals;
        _coins = coins;
        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();
        this.gameObject.SetActive(true);
    }

    public void Open(BoostView boostView, int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.BOOST;
        _boostView = boostView;
        _crystals = crystals;
        _coins = coins;
        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();
        this.gameObject.SetActive(true);
    }

    public void OpenRevive(int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.REVIVE;
        _crystals = crystals;
        _coins = coins;
        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();
        this.gameObject.SetActive(true);
    }

    public void Trigger_ButtonClick_BuyMissingCoins()
    {
        // Currency moves before the branch, so the resumed purchase sees the new coin balance.
        ManagerGame.Instance.Player.SubCrystals(_crystals);
        ManagerGame.Instance.Player.AddCoins(_coins);

        ManagerAnalytics.Analytics_ResourceRemove("Crystals", _crystals, "exchange", "crystals");
        ManagerAnalytics.Analytics_ResourceAdd("Coins", _coins, "exchange", "coins");

        if (missingCoinsType == MissingCoinsType.PRODUCT)
        {
            if (_product != null)
            {
                // Chests use their own shop call; other products also get the unlock sound.
                if (_product is DataChest)
                {
                    Shop.BuyChestWithCoins();
                }
                else
                {
                    Shop.BuyProductWithCoins(_product);
                    ManagerSounds.PlayEffect("fx_unlock1");
                }
                // Cleared after use, so a later click without a new Open does not repeat the
                // purchase.
                _product = null;
            }
        }
        else if(missingCoinsType == MissingCoinsType.BOOST)
        {
            if (_boostView != null)
            {
                _boostView.BuyFromExchange();
                _boostView = null;
            }
        }
        else if( missingCoinsType == MissingCoinsType.REVIVE)
        {
            SceneGame.Instance.Revive();
        }

        // Invoked for every source type, after the purchase has resumed.
        if (CallBack_Bought != null)
            CallBack_Bought();

        GetComponent<Animator>().SetTrigger("ScaleOut");
        ManagerSounds.PlayEffect("fx_addcoins");
    }
}
