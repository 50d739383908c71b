using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chests tab: shows the picked chest's name, its two prices and a card for each kind of reward
/// it holds, and buys it with coins or crystals.
/// </summary>
public class PanelChests : SceneBase
{
	[SerializeField]
	Text
		Text_Name;
	[SerializeField]
	Text
		Text_BuyWithCoinsPrice;
	[SerializeField]
	Text
		Text_BuyWithCrystalsPrice;
	[SerializeField]
	Transform
		_content;
	[SerializeField]
	ChestRewardCard
		_prefabCard;

	//--------------------------------------
	// OnEnable
	//--------------------------------------
	void OnEnable()
	{
		Shop.OnChestSelected += OnChestSelected;
		// The first chest is shown until the player picks another; the pick is kept between visits.
		Shop.SelectChest(Shop.SelectedChest == null ? ManagerGame.Instance.arrayChests[0] : Shop.SelectedChest);
	}

	//--------------------------------------
	// OnDisable
	//--------------------------------------
	void OnDisable()
	{
		Shop.OnChestSelected -= OnChestSelected;
	}

	//--------------------------------------
	// OnChestSelected
	//--------------------------------------
	void OnChestSelected()
	{
		DataChest chest = Shop.SelectedChest;
		Text_Name.text = chest.Name;
		Text_BuyWithCoinsPrice.text = chest.PriceInCoins.ToString();
		Text_BuyWithCrystalsPrice.text = chest.PriceInCrystals.ToString();

		// The previous chest's cards go at the end of the frame, the new ones are made at once.
		foreach (Transform card in _content)
		{
			Destroy(card.gameObject);
		}
		foreach (DataReward reward in chest.GetRewardsListForShop())
		{
			Instantiate(_prefabCard, _content).Init(reward);
		}
	}

	//--------------------------------------
	// Trigger_ButtonClick_SelectChest
	//--------------------------------------
	public void Trigger_ButtonClick_SelectChest(int index)
	{
		// One button a chest, each passing its index in ManagerGame.arrayChests.
		Shop.SelectChest(ManagerGame.Instance.arrayChests[index]);
	}

	//--------------------------------------
	// Trigger_ButtonClick_BuyWithCoins
	//--------------------------------------
	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyChestWithCoins();
	}

	//--------------------------------------
	// Trigger_ButtonClick_BuyWithCrystals
	//--------------------------------------
	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyChestWithCrystals();
	}
}
