/*
 * Keeps the app-wide list of earnable items and the player's chosen skin, and answers lookups into
 * them. The first ManagerApp to wake becomes Instance, caps the frame rate at 60 and builds the
 * list through InitContent, which also loads or seeds the skin id in PlayerPrefs. Each Get method
 * scans its list in order and returns the first match or null. ProductValue is an attribute that
 * attaches an id, name, details and type number to enum members, and ProductEnum reads it back by
 * reflection.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ManagerApp : MonoBehaviour
{
    public static AppScene currentSceneID;
    public static AppScene prevSceneID = default(AppScene);
    public List<DataEarn> arrayDataEarn;
    public List<DataEarnTime> arrayDataEarnTime;

    public string currentSelectedSkin;

    private static ManagerApp _instance = null;
    public static ManagerApp Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            Application.targetFrameRate = 60;
            InitContent();
           
        }
    }

    public void InitContent()
    {
        arrayDataEarn = new List<DataEarn>();

        // The list starts with a single FREE entry, built from a one-slot AppProduct array holding
        // its default value, with no extra data.
        arrayDataEarn.Add(DataEarn.Create(new AppProduct[1], EARN_TYPE.FREE, null));
        // PlayerPrefs.GetString returns an empty string for a missing key. So a first launch, or a
        // stored empty id, takes this branch: it saves the first entry's product id as the skin
        // and sets canShowRate to 0.
        if (PlayerPrefs.GetString("CurrentSelectedSkin") == string.Empty)
        {
            currentSelectedSkin = arrayDataEarn[0].GetProductID();
            PlayerPrefs.SetString("CurrentSelectedSkin", currentSelectedSkin);
            PlayerPrefs.SetInt("canShowRate", 0);
        }
        else
        {
            currentSelectedSkin = PlayerPrefs.GetString("CurrentSelectedSkin");
        }
    }
    /// <summary>
    /// Linear scan of arrayDataEarnTime, which InitContent does not fill. Returns the first entry
    /// whose product equals the argument, or null.
    /// </summary>
    public DataEarnTime GetDataEarnTime(AppProduct product)
    {
        for (int i = 0; i < arrayDataEarnTime.Count; i++)
        {
            if(arrayDataEarnTime[i].product == product)
            {
                return arrayDataEarnTime[i];
            }
        }

        return null;
    }


    /// <summary>
    /// Updates the field and PlayerPrefs together, so the choice survives a restart and InitContent
    /// reads it back.
    /// </summary>
    public void SetCurrentSkin(string skinID)
    {
        currentSelectedSkin = skinID;
        PlayerPrefs.SetString("CurrentSelectedSkin", currentSelectedSkin);
    }

   

    public DataEarn GetDataEarnByEarnType(EARN_TYPE earnType)
    {
        for (int i = 0; i < arrayDataEarn.Count; i++)
        {
            if(arrayDataEarn[i].earnType == earnType)
            {
                return arrayDataEarn[i];
            }
        }

        return null;
    }

    public DataEarn GetDataEarnByProduct(AppProduct product)
    {
        for (int i = 0; i < arrayDataEarn.Count; i++)
        {
            if (arrayDataEarn[i].productShop == product)
            {
                return arrayDataEarn[i];
            }
        }

        return null;
    }

    public DataEarn GetDataEarnWithInAppID(string inAppID)
    {
        for (int i = 0; i < arrayDataEarn.Count; i++)
        {
            // Entries with no dataInApp are skipped. For the rest, the product is mapped through
            // InAppValue.GetInApp and its InAppID is compared as an exact, case-sensitive string.
            if (arrayDataEarn[i].dataInApp != null && InAppValue.GetInApp(arrayDataEarn[i].dataInApp.inAppProduct).InAppID == inAppID)
            {
                return arrayDataEarn[i];
            }
        }

        return null;
    }
}

public class ProductValue : Attribute
{
    private readonly string _productID;
    private readonly string _productName;
    private readonly string _productDetails;
    private readonly int _productType;

    public ProductValue(string productID, string productName, string productDetails, int productType)
    {
        _productID = productID;
        _productName = productName;
        _productDetails = productDetails;
        _productType = productType;
    }

    public string ProductID
    {
        get
        {
            return _productID;
        }
    }

    public string ProductName
    {
        get
        {
            return _productName;
        }
    }

    public string ProductDetails
    {
        get
        {
            return _productDetails;
        }
    }

    public int ProductType
    {
        get
        {
            return _productType;
        }
    }
}

public static class ProductEnum
{
    /// <summary>
    /// Finds the enum member's field by its ToString name and returns its first ProductValue
    /// attribute, or null if it has none. The value must be a named member, since an undefined
    /// numeric value prints as digits and no field has that name.
    /// </summary>
    public static ProductValue GetProduct(Enum value)
    {
        ProductValue result = null;
        Type type = value.GetType();
        FieldInfo fieldInfo = type.GetField(value.ToString());
        ProductValue[] attributes = fieldInfo.GetCustomAttributes(typeof(ProductValue), false) as ProductValue[];
        if (attributes.Length > 0)
        {
            result = attributes[0];
        }
        return result;
    }
}
