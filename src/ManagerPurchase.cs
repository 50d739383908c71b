/*
 * Sets up in-app purchases with Unity IAP from the InAppProduct enum, whose values carry
 * InAppValue attributes with store id, product type and extra analytics data. On Start the first
 * instance builds one DataInApp per enum value, registers every value but NONE with the store, and
 * calls UnityPurchasing.Initialize. OnInitialized then copies localized title, price and receipt
 * into the matching entries and stores the controller in static fields. BuyProduct and
 * RestorePurchases need both that instance and a finished initialization, and they report results
 * through the public callback delegates. A completed purchase is saved in PlayerPrefs under its
 * store id, sent to analytics and announced through CallBack_ProductPurchased.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

[System.Serializable]
public class DataInApp
{
	public InAppProduct inAppProduct;
	public string name = string.Empty;
	public string localizedPrice = string.Empty;
	public float localizedPriceValue;
	public string receipt = string.Empty;
	public string isoCurrencyCode = string.Empty;

	public static DataInApp Create(InAppProduct inAppProduct)
	{
		DataInApp dataInApp = new DataInApp();
		dataInApp.inAppProduct = inAppProduct;

		return dataInApp;
	}

    public void SetData(string name, string localizedPriceString, string receipt, string isoCurrencyCode, float localizedPriceValue)
    {
		this.name = name;
		this.localizedPrice = localizedPriceString;
		this.localizedPriceValue = localizedPriceValue;
		this.receipt = receipt;
		this.isoCurrencyCode = isoCurrencyCode;
    }

	public void Purchase()
	{
		string id = InAppValue.GetInApp(inAppProduct).InAppID;
		ManagerGame.Instance.MakeBuy(id);
		// The flag is written after MakeBuy, keyed by the store id. Purchased reads it back, and
		// an absent key gives 0, meaning not purchased.
		PlayerPrefs.SetInt(id, 1);
	}

	public bool Purchased()
	{
		int value = PlayerPrefs.GetInt(InAppValue.GetInApp(inAppProduct).InAppID);
		return value == 1 ? true : false;
	}
}

public class ManagerPurchase : MonoBehaviour, IStoreListener
{
	private static ManagerPurchase _instance = null;
	public static ManagerPurchase Instance
	{
		get { return _instance; }
	}

    void Start()
    {
        if(_instance == null)
        {
            _instance = this;
            InitContent();
        }
    }

    public void InitContent()
    {
		arrayDataInApps = new List<DataInApp>();
		// GetValues includes NONE, so after this runs the list has one entry per defined enum
		// value, and GetDataInApp finds each of them.
		Array arrayInApps = Enum.GetValues(typeof(InAppProduct));
		for(int i = 0; i < arrayInApps.Length; i++)
		{
			InAppProduct inApp = (InAppProduct)arrayInApps.GetValue(i);
			
			DataInApp dataInApp = DataInApp.Create(inApp);
			arrayDataInApps.Add(dataInApp);
		}

		// With an empty enum the store is never initialized, and IsInitialized stays false.
		if(arrayDataInApps.Count == 0)
		{
			return;
		}

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for(int i = 0; i < arrayDataInApps.Count; i++)
		{
			InAppProduct inAppProduct = arrayDataInApps[i].inAppProduct;
			// NONE gets a list entry but is never registered with the store.
			if(inAppProduct == InAppProduct.NONE)
			{
			}
			else
			{
				builder.AddProduct(InAppValue.GetInApp(inAppProduct).InAppID, ProductTypeConvertor(InAppValue.GetInApp(inAppProduct).Type));
			}
		}

		UnityPurchasing.Initialize(this, builder);
    }

	/// <summary>
	/// These are static, so all instances share them, and OnInitialized sets both together.
	/// </summary>
	private static IStoreController m_StoreController = null;  
	private static IExtensionProvider m_StoreExtensionProvider = null; 

	public static bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public static void BuyProduct(InAppProduct inAppProduct)
	{
		if(_instance == null)
		{
			return;
		}

        if (IsInitialized())
        {
        	InAppValue value = InAppValue.GetInApp(inAppProduct);
        	Product product = m_StoreController.products.WithID(value.InAppID);
            // A product the store doesn't know, or can't sell, is reported as ProductUnavailable.
            // A call before initialization is reported as Unknown. Neither case reaches the store.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
    			if(Instance.CallBack_OnPurchaseFailed != null)
    			{
    				Instance.CallBack_OnPurchaseFailed(inAppProduct, PurchaseFailureReason.ProductUnavailable.ToString());
    			}
            }
        }
        else
        {
			if(Instance.CallBack_OnPurchaseFailed != null)
			{
				Instance.CallBack_OnPurchaseFailed(inAppProduct, PurchaseFailureReason.Unknown.ToString());
			}
        }
	}

	public static void RestorePurchases()
	{
		if(_instance == null)
		{
			return;
		}

		if(!IsInitialized())
		{
			if(_instance.CallBack_Restored != null)
			{
				_instance.CallBack_Restored(false);
			}
			return;
		}

		// Only iOS and macOS players run a store restore, and its success flag is passed on. Other
		// platforms report false at once.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => 
			{
				if(_instance.CallBack_Restored != null)
				{
					_instance.CallBack_Restored(result);
				}	
			});
		}
		else
		{
			if(_instance.CallBack_Restored != null)
			{
				_instance.CallBack_Restored(false);
			}
		}
	}
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)  
	{  
		Product[] arrayInApps = controller.products.all;

		for(int i = 0; i < arrayInApps.Length; i++)
		{
			// Matches store products to entries by store id and stops at the first entry with that
			// id.
			for(int j = 0; j < arrayDataInApps.Count; j++)
			{
				InAppProduct inAppProduct = arrayDataInApps[j].inAppProduct;
				if(InAppValue.GetInApp(inAppProduct).InAppID == arrayInApps[i].definition.id)
				{
					arrayDataInApps[j].SetData(arrayInApps[i].metadata.localizedTitle, arrayInApps[i].metadata.localizedPriceString, arrayInApps[i].receipt, arrayInApps[i].metadata.isoCurrencyCode, (float)arrayInApps[i].metadata.localizedPrice);
					break;
				}
			}
		}

		// Stored only after the metadata is copied, so IsInitialized turns true with titles and
		// prices already filled in.
		m_StoreController = controller;
        m_StoreExtensionProvider = extensions;  
		
		if(CallBack_OnInitialized != null)
		{
			CallBack_OnInitialized();
		}
	}
	
    public void OnInitializeFailed(InitializationFailureReason error)
    {
		ManagerMessage.Error("ManagerPurchase - OnInitializeFailed - " + error.ToString());

		if(CallBack_OnInitializeFailed != null)
		{
			CallBack_OnInitializeFailed(error.ToString());
		}
	}

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {  
        if(args.purchasedProduct != null)
        {
       		DataInApp dataInApp = GetDataInAppWithInAppID(args.purchasedProduct.definition.id);
			// Saving comes before analytics and the callback, so listeners already see Purchased()
			// return true.
			dataInApp.Purchase();
		
			AnalyticsBusinessEvent(args);

			if(CallBack_ProductPurchased != null)
			{
				CallBack_ProductPurchased(dataInApp.inAppProduct);
			}

			return PurchaseProcessingResult.Complete;
        }
		ManagerMessage.Error("ManagerPurchase - ProcessPurchase - Product not found");

		if(CallBack_OnPurchaseFailed != null)
		{
			CallBack_OnPurchaseFailed(InAppProduct.NONE, PurchaseFailureReason.ProductUnavailable.ToString());
		}
        // Complete is returned on both paths, so the store treats the transaction as finished
        // either way.
        return PurchaseProcessingResult.Complete;
    }

	private void AnalyticsBusinessEvent(PurchaseEventArgs args)
	{
        DataInApp dataInApp = GetDataInAppWithInAppID(args.purchasedProduct.definition.id);
		InAppValue inAppValue = InAppValue.GetInApp(dataInApp.inAppProduct);
		
		// The price is sent in hundredths, truncated: a localized price of 4.99 gives 499.
		// ArrayUsefullData must hold at least two items for the two indexed reads.
		ManagerAnalytics.Analytics_NewBusinessEvent(
		args.purchasedProduct.metadata.isoCurrencyCode, (int)(args.purchasedProduct.metadata.localizedPrice * 100), inAppValue.ArrayUsefullData[0], dataInApp.inAppProduct.ToString(), inAppValue.ArrayUsefullData[1], args.purchasedProduct.receipt);
	}
    
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)  
	{
		ManagerMessage.Error(string.Format("ManagerPurchase - OnPurchaseFailed - Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		if(CallBack_OnPurchaseFailed != null)
		{
			// A failure for an id with no entry is reported as NONE.
			DataInApp dataInApp = GetDataInAppWithInAppID(product.definition.id);
			if(dataInApp != null)
			{
				CallBack_OnPurchaseFailed(dataInApp.inAppProduct, failureReason.ToString());
			}
			else
			{
				CallBack_OnPurchaseFailed(InAppProduct.NONE, failureReason.ToString());
			}
		}
	}

	private ProductType ProductTypeConvertor(InAppType productType)
	{
		switch(productType)
		{
			case InAppType.Consumable:
			{
				return ProductType.Consumable;
			}
			case InAppType.NonConsumable:
			{
				return ProductType.NonConsumable;
			}
		}
		// Any type other than Consumable and NonConsumable, Subscription included, maps to
		// Subscription.
		return ProductType.Subscription;
	}

	public System.Action CallBack_OnInitialized;
	public System.Action<string> CallBack_OnInitializeFailed;
	public System.Action<InAppProduct> CallBack_ProductPurchased;
	public System.Action<InAppProduct, string> CallBack_OnPurchaseFailed;
	public System.Action<bool> CallBack_Restored;

    public List<DataInApp> arrayDataInApps;

	public DataInApp GetDataInApp(InAppProduct inAppProduct)
	{
		for(int i = 0; i < arrayDataInApps.Count; i++)
		{
			if(arrayDataInApps[i].inAppProduct == inAppProduct)
			{
				return arrayDataInApps[i];
			}
		}
		return null;
	}

	public DataInApp GetDataInAppWithInAppID(string inAppID)
	{
		for(int i = 0; i < arrayDataInApps.Count; i++)
		{
			if(InAppValue.GetInApp(arrayDataInApps[i].inAppProduct).InAppID == inAppID)
			{
				return arrayDataInApps[i];
			}
		}
		return null;
	}
}

public class InAppValue : System.Attribute
{
	private readonly string _inAppName;
	private readonly InAppType _inAppType;
	private readonly string _inAppID;
	private readonly string[] _arrayUsefullData;
	
	public InAppValue(string inAppName, string inAppType, string inAppID, string[] arrayUsefullData)
	{
		_inAppName = inAppName;
		// The type is matched by exact, case-sensitive text. Any other string leaves _inAppType at
		// the enum's zero value.
		if(inAppType == "Consumable")
		{
			_inAppType = InAppType.Consumable;
		}
		else if(inAppType == "NonConsumable")
		{
			_inAppType = InAppType.NonConsumable;
		}
		else if(inAppType == "Subscription")
		{
			_inAppType = InAppType.Subscription;
		}
		
		_inAppID = inAppID;
		_arrayUsefullData = arrayUsefullData;
	}

	public string InAppName
	{
		get { return _inAppName; }
	}

	public InAppType Type
	{
		get { return _inAppType; }
	}

	public string InAppID
	{
		get { return _inAppID; }
	}

	public string[] ArrayUsefullData
	{
		get { return _arrayUsefullData; }
	}

    public static InAppValue GetInApp(System.Enum value)
    {
        InAppValue attribute = null;
        
        Type type = value.GetType();
        // Reads the attribute from the enum field named by the value. A value with no named field
        // gives a null fieldInfo, and the next line then throws a NullReferenceException.
        System.Reflection.FieldInfo fieldInfo = type.GetField(value.ToString());
        
        InAppValue[] attributes = fieldInfo.GetCustomAttributes(typeof(InAppValue), false) as InAppValue[];

        // Returns the first InAppValue on the field, or null when there is none. Callers that read
        // InAppID from the result need every value they pass to carry the attribute.
        if(attributes.Length > 0)
        {
            attribute = attributes[0];
        }
        return attribute;
    }
}
