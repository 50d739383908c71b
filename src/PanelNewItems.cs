/*
 * Each time it is enabled, shows the player's level and how many new characters, wands and spells
 * have become available. Its buttons close it, optionally closing the doors to load the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNewItems : MonoBehaviour {

	[SerializeField] private Text Text_Level;
	[SerializeField] private Text Text_NewItemsAvailable;
	[SerializeField] private NotificationItem notification;

	// Enable.
	private void OnEnable(){

		// The total is recomputed on every enable. For example, 2 new characters, 1 wand and 0
		// spells give "3 NEW ITEMS ARE AVAILABLE".
		int newItems = ManagerGame.Instance.NewChars + ManagerGame.Instance.NewWands + ManagerGame.Instance.NewSpells;

		Text_Level.text = ManagerGame.Instance.Player.Level.ToString ();
		Text_NewItemsAvailable.text = "" + newItems + " NEW ITEMS ARE AVAILABLE";
		notification.SetValue (newItems);
	}

	// Show New Items.
	public void Trigger_ButtonClick_ShowNewItems(){

		GetComponent<Animator> ().SetTrigger ("ScaleOut");
		PanelDoorGlobal.Instance.CloseDoorsLoadMenu ();

	}

	// Close.
	public void Trigger_ButtonClick_Close(){

		GetComponent<Animator> ().SetTrigger ("ScaleOut");
	}
}
