/*
 * Base record for purchasable products, with a name, level, coin and crystal prices, and an open
 * or closed state persisted in PlayerPrefs under the key "<type>_<id>". Subclasses set
 * _productType and _productID and then call Init to load that state; Open marks the product opened
 * and saves it.
 */
using UnityEngine;


[System.Serializable]
public class DataProduct
{
    [SerializeField] protected string _productID;
    [SerializeField] protected string _name;
    [SerializeField] protected int _level;
    [SerializeField] protected int _priceInCoins;
    [SerializeField] protected int _priceInCrystals;

    
    /// <summary>
    /// Without SerializeField or public access, Unity does not serialize these two fields; they are
    /// set only by the subclass Create methods and by Init.
    /// </summary>
    protected ProductTypeGame _productType;
    protected ProductStates _productState;


    public void Init()
    {
        string value = PlayerPrefs.GetString(_productType + "_" + _productID);
        // A missing key reads as an empty string; the product then starts Closed and that state is
        // written back at once.
        if (value == string.Empty)
        {
            _productState = ProductStates.Closed;
            PlayerPrefs.SetString(_productType + "_" + _productID, _productState.ToString());
        }
        else
        {
            // Enum.Parse throws if the stored text is not a ProductStates name.
            _productState = (ProductStates)System.Enum.Parse(typeof(ProductStates), value);
        }
    }

    public virtual void SetData(string name, int level, int priceInCoins, int priceInCrystals)
    {
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
    }


    public virtual void Open()
    {
        // Writes only when the state changes, so repeated calls do no extra storage work.
        if (_productState != ProductStates.Opened)
        {
            _productState = ProductStates.Opened;
            PlayerPrefs.SetString(_productType + "_" + _productID, _productState.ToString());
        }
    }

    public string ProductID
    {
        get { return _productID; }
    }

    public ProductStates ProductState
    {
        get { return _productState; }
    }

    public string Name
    {
        get { return _name; }
    }

    public int Level
    {
        get { return _level; }
    }
    
    public int PriceInCoins
    {
        get { return _priceInCoins; }
    }

    public int PriceInCrystals
    {
        get { return _priceInCrystals; }
    }
}
