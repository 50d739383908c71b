using System;
using UnityEngine;

/// <summary>
/// Hosts the popups that both the menu and the game open: purchase status, coin exchange, chest
/// opening and the boost offers. OnPermanentBoostPurchased tells the boost views that a boost has
/// become permanent.
/// </summary>
public class CanvasPanels : MonoBehaviour
{
	private static CanvasPanels _instance = null;
	public static CanvasPanels Instance
	{
		get
		{
			return _instance;
		}
	}

	// A field, not an event: PanelPermanentBoost checks it for null and invokes it from outside.
	public static Action<DataBoost> OnPermanentBoostPurchased;

	public PanelInAppPurchaseStatus Panel_InAppPurchaseStatus;
	public PanelBuyMissingCoins Panel_BuyMissingCoins;
	public PanelOpenChestReal Panel_OpenChest;
	public PanelPermanentBoost Panel_PermanentBoost;
	public PanelNotEnoughCoinsForBoost Panel_NotEnoughCoinsForBoost;

	private void Awake()
	{
		// The first instance serves until it is destroyed, so the host may sit on the persistent
		// root or in each scene.
		if (_instance != null && _instance != this)
			return;

		_instance = this;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
