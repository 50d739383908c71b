/*
 * Describes an in-app purchase offer: its product, a short action ID and the list of prices it
 * grants. Create derives the ID from the product's store string, and AddDataPrice fills the price
 * list. IsPurchased and LocalizedPrice ask ManagerPurchase for live state on every read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System.IO;


[Serializable]
public class DataInAppAction
{
	[SerializeField] InAppProduct    _product;
	[SerializeField] string			 _inAppActionID;
	/// <summary>
	/// These two private fields carry no SerializeField attribute, so Unity serialization skips
	/// them and only Create fills them.
	/// </summary>
	bool							 _isSpecial;
	List<DataPrice> 				 _arrayDataPrice;

	// DataInAppAction - create
	public DataInAppAction()
	{
	}

	// Create
	public static DataInAppAction Create(InAppProduct product, bool isSpecial = false){
		DataInAppAction dataInAppAction = new DataInAppAction();
		dataInAppAction._product = product;
		dataInAppAction._isSpecial = isSpecial;
		char[] arraySeparator = new char[]{'.'};
		string productStringCode = InAppValue.GetInApp(product).InAppID;
		string[] arrayStrings = productStringCode.Split(arraySeparator);
		// The ID is the text after the last dot of InAppID; e.g. x.y.pack1 gives pack1, and a
		// string with no dot is kept whole.
		dataInAppAction._inAppActionID = arrayStrings[arrayStrings.Length-1];
		dataInAppAction._arrayDataPrice = new List<DataPrice>();
		return dataInAppAction;
	}

	// AddDataPrice
	public void AddDataPrice(RewardTypes rewardType, RewardValues rewardValuesID, int value){
		_arrayDataPrice.Add(DataPrice.Create(rewardType, rewardValuesID, value));
	}

	// _isSpecial
	public bool IsSpecial{
		get{
			return _isSpecial;
		}
	}

	// IsPurchased
	public bool IsPurchased{
		get{
			DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp(_product);
			return dataInApp.Purchased();
		}
	}

	// LocalizedPrice
	public string LocalizedPrice{
		get{
			DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp(_product);
			return dataInApp.localizedPrice;
		}
	}

	// product
    public InAppProduct product{
		get{
			return _product;
		}
	}

	// InAppActionID
	public string InAppActionID{
		get{
			return _inAppActionID;
		}
	}

	// ArrayDataPrice
	public List<DataPrice> ArrayDataPrice{
		get{
			return _arrayDataPrice;
		}
	}
}
