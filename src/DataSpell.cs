/*
 * Describes a spell product: its ID plus the same "new" badge counter as characters, stored in
 * PlayerPrefs under "ProductShownCount_<type>_<id>". Create sets the type and ID before Init so
 * the open state loads under the right key.
 */
using UnityEngine;

[System.Serializable]
public class DataSpell : DataProduct
{
    [SerializeField] private Spells _spellID;
    [SerializeField] private int _isNew;


    public static DataSpell Create(Spells spellID, string name, int level, int priceInCoins, int priceInCrystals)
    {
        DataSpell data = new DataSpell();
        data._productID = spellID.ToString();
        data._productType = ProductTypeGame.Spell;
        data.Init();

        data._spellID = spellID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;

        data._isNew = PlayerPrefs.GetInt("ProductShownCount_" + data._productType + "_" + data._productID);

        return data;
    }

    public override void Open()
    {
        base.Open();
    }

    public void MakeNew()
    {
        // Starts the badge once, moving the counter from 0 to 1.
        if (_isNew == 0)
        {
            _isNew += 1;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public void IncreaseShow()
    {
        // Counts showings only after MakeNew; IsNew holds while the counter is 1 or 2, so two
        // showings clear it.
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
            if (_isNew > 0 && _isNew < 3)
            {
                return true;
            }
            return false;
        }
    }

    public Spells SpellID
    {
        get { return _spellID; }
    }
}
