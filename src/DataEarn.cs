/*
 * Bundles a group of shop products. Create keeps the whole array, treats the first product as the
 * representative one and sorts it into item, pack or service. Earn stores 1 in PlayerPrefs under
 * the ProductID of every product in the array. Earned reads that flag back for the first product
 * only.
 */
using UnityEngine;

public class DataEarnTime
{

	public AppProduct product;

	public float seconds;
	public static DataEarnTime Create (AppProduct product, float seconds = -1)
	{
		return new DataEarnTime {
			product = product,
			seconds = seconds
		};
	}



}

public class DataEarn
{

	public AppProduct productShop;

	public EARN_TYPE earnType;

	public ProductType_Shop productType;

    public AppProduct[] arrayDataProducts;

    public DataInApp dataInApp;

    public static DataEarn Create(AppProduct[] products, EARN_TYPE earnType, DataInApp dataInApp = null){

		DataEarn dataEarn = new DataEarn ();
		dataEarn.earnType = earnType;
        dataEarn.arrayDataProducts = products;
        // The array must hold at least one product; an empty array throws here.
        dataEarn.productShop = products[0];
        dataEarn.dataInApp = dataInApp;

		// ProductType 1 maps to ITEM, 2 maps to PACK, and any other value maps to SERVICE.
		if (ProductEnum.GetProduct(dataEarn.productShop).ProductType == 1) {
			dataEarn.productType = ProductType_Shop.ITEM;
		} else if (ProductEnum.GetProduct(dataEarn.productShop).ProductType == 2) {
			dataEarn.productType = ProductType_Shop.PACK;
		} else {
			dataEarn.productType = ProductType_Shop.SERVICE;
		}


		return dataEarn;
	}

	public string GetProductID(){

		string fullID = ProductEnum.GetProduct (productShop).ProductID;
		// Returns the second underscore-separated piece, so an ID like a_b_c gives b. An ID with
		// no inner underscore throws IndexOutOfRangeException.
		string[] fullIDsplit = fullID.Split (new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);

		return fullIDsplit [1];
	}

	public void Earn(){
       
        for (int i = 0; i < arrayDataProducts.Length; i++){

            PlayerPrefs.SetInt(ProductEnum.GetProduct(arrayDataProducts[i]).ProductID, 1);

        }
	}

	public bool Earned(){

		// An unset key reads as 0, so a product counts as earned only after Earn has stored 1.
		return (PlayerPrefs.GetInt (ProductEnum.GetProduct (productShop).ProductID) == 1) ? true : false;
	}
}
