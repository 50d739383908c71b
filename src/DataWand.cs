/*
 * Describes a wand product: its ID, prices and a "new" badge counter persisted in PlayerPrefs,
 * loaded in Create after Init has read the open state under the wand's type and ID.
 */
using UnityEngine;

[System.Serializable]
public class DataWand : DataProduct
{
    [SerializeField] private Wands _wandID;
    [SerializeField] private int _isNew;

    public static DataWand Create(Wands wandID, string name, int level, int priceInCoins, int priceInCrystals)
    {
        DataWand data = new DataWand();
        data._productID = wandID.ToString();
        data._productType = ProductTypeGame.Wand;
        data.Init();

        data._wandID = wandID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;

        // A missing key reads as 0, so a wand never flagged is not new.
        data._isNew = PlayerPrefs.GetInt("ProductShownCount_" + data._productType + "_" + data._productID);

        return data;
    }

    public override void Open()
    {
        base.Open();
    }

    public void MakeNew()
    {
        // Only the first call has an effect, raising the counter from 0 to 1 and saving it.
        if (_isNew == 0)
        {
            _isNew += 1;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public void IncreaseShow()
    {
        if (_isNew > 0)
        {
            _isNew += 1;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public bool IsNew
    {
        get
        {
            // True only for counts 1 and 2: after MakeNew and two IncreaseShow calls the counter
            // reaches 3 and the badge is gone.
            if (_isNew > 0 && _isNew < 3)
            {
                return true;
            }
            return false;
        }
    }

    public Wands WandID
    {
        get { return _wandID; }
    }
}
