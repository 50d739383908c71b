/*
 * Shop pack entry that pairs a pack ID with coin and crystal amounts; SetData changes the amounts
 * and keeps the ID that Create set.
 */
using UnityEngine;

[System.Serializable]
public class DataShopCoins
{
	public ShopCoins shopCoinsID;
	public int coins;
	public int crystals;

	public DataShopCoins(){
	}

	public static DataShopCoins Create(ShopCoins shopCoinsID, int coins, int crystals){
		DataShopCoins dataShopCoins = new DataShopCoins();
		dataShopCoins.shopCoinsID = shopCoinsID;
		dataShopCoins.coins = coins;
		dataShopCoins.crystals = crystals;
		return dataShopCoins;
	}

	// SetData
	public void SetData(int coins, int crystals){
		this.coins = coins;
		this.crystals = crystals;
	}
}
