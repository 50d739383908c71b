using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One coin pack of the bank, bought with crystals through PanelShop.Trigger_ButtonClick_BuyCoins.
/// Its coins and price come from the game data for coinsID.
/// </summary>
public class ShopItemCoins : MonoBehaviour
{
	public ShopCoins coinsID;
	[SerializeField]
	Text
		Text_Coins;
	[SerializeField]
	Text
		Text_Crystals;

	//--------------------------------------
	// Start
	//--------------------------------------
	void Start()
	{
		UpdateUI();
	}

	//--------------------------------------
	// UpdateUI
	//--------------------------------------
	void UpdateUI()
	{
		DataShopCoins dataShopCoins = ShopCoins;
		Text_Coins.text = dataShopCoins.coins.ToString();
		Text_Crystals.text = dataShopCoins.crystals.ToString();
	}

	//--------------------------------------
	//--------------------------------------
	/// <summary>
	/// Looked up on every read, so new game data is used at once.
	/// </summary>
	public DataShopCoins ShopCoins { get { return ManagerGame.Instance.GetDataShopCoins(coinsID); } }
}
