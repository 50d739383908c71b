/*
 * Describes one playable character as a DataProduct, adding its default wand, spell and school, a
 * chosen wand and a "new" badge counter. Create loads the open state through Init, then the shown
 * counter and the chosen wand from PlayerPrefs, writing the default wand back when none was
 * stored.
 */
using UnityEngine;

[System.Serializable]
public class DataChar : DataProduct
{
    [SerializeField] private Chars _charID;
    [SerializeField] private Wands _defaultWandID;
    [SerializeField] private Spells _defaultSpellID;
    [SerializeField] private Schools _schoolID;
    [SerializeField] private int _isNew;

    [SerializeField] private Wands _currentWandID;
    [SerializeField] private bool _inShop;

    public static DataChar Create(Chars charID, Wands defaultWandID, Spells defaultSpellID, Schools schoolID, string name, int level, int priceInCoins, int priceInCrystals, bool inShop)
    {
        DataChar data = new DataChar();
        data._productID = charID.ToString();
        data._productType = ProductTypeGame.Char;
        // Init builds its PlayerPrefs key from _productType and _productID, so both must be set
        // before this call.
        data.Init();

        data._charID = charID;
        data._defaultWandID = defaultWandID;
        data._defaultSpellID = defaultSpellID;
        data._schoolID = schoolID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;
        data._inShop = inShop;

        // A missing key reads as 0, meaning the badge was never raised.
        data._isNew = PlayerPrefs.GetInt("ProductShownCount_" + data._productType + "_" + data._productID);
        

        string strCurrentWand = PlayerPrefs.GetString("CurrentWand_" + data._productID);
        // GetString returns an empty string for a missing key; the default wand is then stored so
        // later loads take the parse path.
        if (strCurrentWand == string.Empty)
        {
            data._currentWandID = defaultWandID;
            PlayerPrefs.SetString("CurrentWand_" + data._productID, defaultWandID.ToString());
        }
        else
        {
            // Enum.Parse throws if the stored name is no longer a member of Wands.
            Wands wandID = (Wands)System.Enum.Parse(typeof(Wands), strCurrentWand);
            data._currentWandID = wandID;
        }

        return data;
    }

    public void SetData(string name, int level, int priceInCoins, int priceInCrystals, bool inShop)
    {
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
        _inShop = inShop;
    }

    public override void Open()
    {
        base.Open();
    }

    public void MakeNew()
    {
        // Only raises the counter from 0 to 1; later calls do nothing, so the badge starts once.
        if (_isNew == 0)
        {
            _isNew += 1;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public void IncreaseShow()
    {
        // Counts showings only after MakeNew; IsNew is true for counts 1 and 2, so MakeNew
        // followed by two IncreaseShow calls clears it.
        if (_isNew > 0)
        {
            _isNew += 1;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public bool InShop
    {
        get { return _inShop; }
    }

    public bool IsNew
    {
        get
        {
            if (_isNew > 0 && _isNew < 3)
            {
                return true;
            }
            return false;
        }
    }

    public Wands CurrentWandID
    {
        get
        {
            return _currentWandID;
        }
        set
        {
            // Each assignment is written straight to PlayerPrefs under the character's ID.
            _currentWandID = value;
            PlayerPrefs.SetString("CurrentWand_" + _productID, _currentWandID.ToString());
        }
    }

    public Spells DefaultSpellID
    {
        get
        {
            return _defaultSpellID;
        }
    }

    public Chars CharID
    {
        get { return _charID; }
    }

    public Schools SchoolID
    {
        get { return _schoolID; }
    }
}
