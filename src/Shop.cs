/*
 * Holds shop state and events as statics over ManagerGame. The Set methods equip an item by
 * writing the player's, current character's or current location's ID, open it if closed and raise
 * a Changed event. The Select methods only record what the player is browsing and raise a Selected
 * event followed by OnProductSelected. The Buy methods ask ManagerGame whether the price can be
 * paid, then either deduct the currency, open and equip the product, log analytics and raise
 * OnProductPurchased, or report a shortage or offer an exchange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Controlling character's parts (character, wand and spell)
/// </summary>
public class Shop
{
	// View events
	public static Action OnQuizCharAppeared;
	public static Action<AppScene> OnTabChanged;
	public static Action<int> OnPlayerLevelChanged;
	public static Action<int> OnCoinsValueChanged;
	public static Action<int> OnCrystalsValueChanged;
	public static Action<DataLocation> OnLocationChanged;
	public static Action<DataChar> OnCharChanged;
	public static Action<DataChar> OnCharChangedFromChest;
	public static Action<DataWand> OnWandChanged;
	public static Action<DataSpell> OnSpellChanged;
	public static Action<DataLocation> OnLocationSelected;
	public static Action<DataChar> OnCharSelected;
	public static Action<DataWand> OnWandSelected;
	public static Action<DataSpell> OnSpellSelected;
	public static Action OnChestSelected;

	public static Action OnChestCardOpened;
	/// <summary>
	/// ChestCardPrices is consumed front first by PickChestCardPrice.
	/// </summary>
	public static DataPrice ChestCardChosenPrice;
	public static List<DataPrice> ChestCardPrices;

	public static Action<DataProduct> OnProductSelected;
	public static Action<DataProduct> OnProductChanged;
	public static Action<DataProduct> OnProductPurchased;
	public static Action OnProductPurchaseNotEnoughCoins;
	public static Action OnProductPurchaseNotEnoughCrystals;
	public static Action OnNewItemsShown;

	//other
	public static DataLocation SelectedLocation;
	public static DataLocation LastSnappedLocation;
	public static DataChar SelectedChar;
	public static DataWand SelectedWand;
	public static DataSpell SelectedSpell;
	public static DataChest SelectedChest;

	/// <summary>
	/// Selected indexes come from List.IndexOf and are -1 when the item is not in its ManagerGame
	/// list.
	/// </summary>
	public static int SelectedCharIndex;
	public static int SelectedWandIndex;
	public static int SelectedSpellIndex;
	public static int SelectedChestIndex;

	/// <summary>
	/// These properties look items up on every access instead of caching them.
	/// </summary>
	public static DataPlayer Player { get { return ManagerGame.Instance.Player; } }
	public static DataLocation Location { get { return ManagerGame.Instance.CurrentLocation; } }
	public static DataChar Character { get { return ManagerGame.Instance.GetCharByID(ManagerGame.Instance.Player.CharID); } }
	/// <summary>
	/// The wand belongs to the current character, so changing character also changes what this
	/// returns.
	/// </summary>
	public static DataWand Wand
	{
		get
		{
			DataWand wand = ManagerGame.Instance.GetWandByID(Character.CurrentWandID);
			return wand;
		}
	}

	public static DataSpell Spell { get { return ManagerGame.Instance.GetSpellByID(ManagerGame.Instance.Player.SpellID); } }
	#region Set Selected, Purchased..
	public static void SetLocation(DataLocation location)
	{
		// A null location or the current one does nothing, so OnLocationChanged fires only on a
		// real change.
		if (location == null || location == Location) return;

		ManagerGame.Instance.SetCurrentLocation(location.LocationID);

		if (location.ProductState == ProductStates.Closed) location.Open();

		if (OnLocationChanged != null) OnLocationChanged(location);
	}
	public static void SetChar(DataChar character)
	{
		// Writes the ID and raises OnCharChanged even when this character is already equipped;
		// listeners run before Open changes a closed state.
		ManagerGame.Instance.Player.CharID = character.CharID;

		if (OnCharChanged != null) OnCharChanged(character);
		if (character.ProductState == ProductStates.Closed) character.Open();
	}
	public static void SetCharFromChest(DataChar character)
	{
		// None never replaces the current character from a chest.
		if (character.CharID == Chars.None || character == Character) return;

		ManagerGame.Instance.Player.CharID = character.CharID;

		// Unlike SetChar, the item is opened before its event, so OnCharChangedFromChest listeners
		// see it opened.
		if (character.ProductState == ProductStates.Closed) character.Open();

		if (OnCharChangedFromChest != null) OnCharChangedFromChest(character);
	}
	public static void SetWand(DataWand wand)
	{
		DataChar ch = Character;
		// A character whose current wand is None cannot take a wand here, and choosing the wand
		// already equipped changes nothing.
		if (ch.CurrentWandID == Wands.None || wand.WandID == ch.CurrentWandID) return;

		ch.CurrentWandID = wand.WandID;

		if (wand.ProductState == ProductStates.Closed) wand.Open();

		if (OnWandChanged != null) OnWandChanged(wand);
	}
	public static void SetSpell(DataSpell spell)
	{
		// The None spell and the already equipped spell are both ignored.
		if (spell.SpellID == Spells.None || spell == Spell) return;

		ManagerGame.Instance.Player.SpellID = spell.SpellID;

		if (spell.ProductState == ProductStates.Closed) spell.Open();
		if (OnSpellChanged != null) OnSpellChanged(spell);
	}
	public static void SelectLocation(DataLocation location)
	{
		// Reselecting the same location is ignored; null is accepted and stored.
		if (location == SelectedLocation) return;

		SelectedLocation = location;
		if (OnLocationSelected != null) OnLocationSelected(location);
	}
	public static void SelectChar(DataChar character)
	{
		SelectedChar = character;
		SelectedCharIndex = ManagerGame.Instance.arrayCharsShop.IndexOf(character);
		// Selecting a character also selects its current wand, so wand browsing follows the
		// character.
		SelectedWand = GetWandById(character.CurrentWandID);

		if (OnCharSelected != null) OnCharSelected(character);
		SelectProduct(character);
	}
	public static void SelectWand(DataWand wand)
	{
		SelectedWand = wand;
		SelectedWandIndex = ManagerGame.Instance.arrayWands.IndexOf(wand);
		if (OnWandSelected != null) OnWandSelected(wand);
		SelectProduct(wand);
	}
	public static void SelectSpell(DataSpell spell)
	{
		SelectedSpell = spell;
		SelectedSpellIndex = ManagerGame.Instance.arraySpells.IndexOf(spell);
		if (OnSpellSelected != null) OnSpellSelected(spell);
		SelectProduct(spell);
	}
	public static void SelectChest(DataChest chest)
	{
		SelectedChest = chest;
		SelectedChestIndex = ManagerGame.Instance.arrayChests.IndexOf(chest);
		if (OnChestSelected != null) OnChestSelected();
		SelectProduct(chest);
	}
	/// <summary>
	/// Every Select method ends here, so OnProductSelected always follows the type-specific
	/// Selected event.
	/// </summary>
	public static void SelectProduct(DataProduct product) { if (OnProductSelected != null) OnProductSelected(product); }

	public static void BuyChestWithCoins()
	{
		BuyState buyState = ManagerGame.Instance.TryToBuyByCoins(SelectedChest.PriceInCoins);

		if (buyState == BuyState.CAN_BUY)
		{
			// Coins are taken here only after TryToBuyByCoins reports CAN_BUY.
			ManagerGame.Instance.Player.SubCoins(SelectedChest.PriceInCoins);
			// Adding the chest first means it is already held by the player when OpenLastChest is
			// called.
			ManagerGame.Instance.Player.AddChestForBuy(SelectedChest.ChestID);

			ManagerAnalytics.Analytics_ResourceRemove("Coins", SelectedChest.PriceInCoins, "chest", SelectedChest.ChestID.ToString());
			PanelsManager.Instance.OpenLastChest();
		}
		else if (buyState == BuyState.NO_MONEY)
		{
			if (OnProductPurchaseNotEnoughCoins != null) OnProductPurchaseNotEnoughCoins();
		}
		else if (buyState == BuyState.CAN_EXCHANGE)
		{
			// WantExchange returns an array whose first two entries are handed to the
			// missing-coins panel together with the chest.
			int[] arrResources = ManagerGame.Instance.WantExchange(SelectedChest.PriceInCoins);

			CanvasPanels.Instance.Panel_BuyMissingCoins.Open(SelectedChest, arrResources[0], arrResources[1]);
		}
	}
	public static void BuyChestWithCrystals()
	{
		// Crystal chest purchases handle only CAN_BUY and NO_MONEY; any other state returns
		// without effect.
		BuyState buyState = ManagerGame.Instance.TryToBuyByCrystals(SelectedChest.PriceInCrystals);

		if (buyState == BuyState.CAN_BUY)
		{
			ManagerGame.Instance.Player.SubCrystals(SelectedChest.PriceInCrystals);
			ManagerGame.Instance.Player.AddChestForBuy(SelectedChest.ChestID);

			ManagerAnalytics.Analytics_ResourceRemove("Crystals", SelectedChest.PriceInCrystals, "chest", SelectedChest.ChestID.ToString());
			PanelsManager.Instance.OpenLastChest();
		}
		else if (buyState == BuyState.NO_MONEY) if (OnProductPurchaseNotEnoughCrystals != null) OnProductPurchaseNotEnoughCrystals();
	}

	public static void OpenChestCard(DataChest chest)
	{
		// open chest card animation
		if (OnChestCardOpened != null)
		{
			OnChestCardOpened();
		}
	}
	/// <summary>
	/// Treats the list as a queue, returning and removing the first price; an empty or null list
	/// throws.
	/// </summary>
	public static DataPrice PickChestCardPrice() { DataPrice prc = ChestCardPrices[0]; ChestCardPrices.RemoveAt(0); return prc; }

	public static void BuyProductWithCoins(DataProduct product)
	{
		// An already opened product cannot be bought again, in either currency.
		if (product.ProductState == ProductStates.Opened) return;

		BuyState buyState = ManagerGame.Instance.TryToBuyByCoins(product.PriceInCoins);

		if (buyState == BuyState.CAN_BUY)
		{
			ManagerGame.Instance.Player.SubCoins(product.PriceInCoins);
			// Open runs before the setter, so the Closed checks inside the setters no longer apply
			// and they only equip the item.
			product.Open();

			// Type tests pick the setter and the analytics label; a product of any other type is
			// still paid for, opened and reported as purchased.
			if (product is DataLocation)
			{
				SetLocation(product as DataLocation);
				// Only locations bought with coins also log a design event.
				ManagerAnalytics.Analytics_NewDesignEvent("locationOpened:" + product.ProductID);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "location", product.ProductID);
			}
			else if (product is DataChar)
			{
				SetChar(product as DataChar);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "character", product.ProductID);
			}
			else if (product is DataWand)
			{
				SetWand(product as DataWand);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "wand", product.ProductID);
			}
			else if (product is DataSpell)
			{
				SetSpell(product as DataSpell);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "spell", product.ProductID);
			}

			// OnProductPurchased fires after equipping, so listeners see the new item already set.
			if (OnProductPurchased != null) OnProductPurchased(product);

			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (buyState == BuyState.NO_MONEY)
		{
			if (OnProductPurchaseNotEnoughCoins != null) OnProductPurchaseNotEnoughCoins();
		}
		else if (buyState == BuyState.CAN_EXCHANGE)
		{
			int[] arrResources = ManagerGame.Instance.WantExchange(product.PriceInCoins);

			CanvasPanels.Instance.Panel_BuyMissingCoins.Open(product, arrResources[0], arrResources[1]);
		}
	}
	public static void BuyProductWithCrystals(DataProduct product)
	{
		if (product.ProductState == ProductStates.Opened) return;

		BuyState buyState = ManagerGame.Instance.TryToBuyByCrystals(product.PriceInCrystals);

		if (buyState == BuyState.CAN_BUY)
		{
			// The crystal path mirrors the coin path but logs no design event and offers no
			// exchange.
			ManagerGame.Instance.Player.SubCrystals(product.PriceInCrystals);
			product.Open();

			if (product is DataLocation)
			{
				SetLocation(product as DataLocation);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "location", product.ProductID);
			}
			else if (product is DataChar)
			{
				SetChar(product as DataChar);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "character", product.ProductID);
			}
			else if (product is DataWand)
			{
				SetWand(product as DataWand);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "wand", product.ProductID);
			}
			else if (product is DataSpell)
			{
				SetSpell(product as DataSpell);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "spell", product.ProductID);
			}

			if (OnProductPurchased != null) OnProductPurchased(product);

			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (buyState == BuyState.NO_MONEY) if (OnProductPurchaseNotEnoughCrystals != null) OnProductPurchaseNotEnoughCrystals();
	}
	#endregion

	#region Get Requirements & Checks
	public static DataChar GetCharById(Chars charID) { return ManagerGame.Instance.GetCharByID(charID); }
	/// <summary>
	/// The Get*ById helpers forward to ManagerGame, except boosts, which are looked up on the
	/// player.
	/// </summary>
	public static DataWand GetWandById(Wands wandID) { return ManagerGame.Instance.GetWandByID(wandID); }
	public static DataSpell GetSpellById(Spells spellID) { return ManagerGame.Instance.GetSpellByID(spellID); }
	public static DataChest GetChestById(Chests chestID) { return ManagerGame.Instance.GetChestByID(chestID); }
	public static DataBoost GetBoostById(Boosts boostID) { return ManagerGame.Instance.Player.GetBoostByID(boostID); }
	#endregion
}
