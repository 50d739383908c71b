/*
 * Runs the spell shop screen. It spawns the prefab for the selected spell, writes the spell's name
 * across two labels, and chooses which play or buy button and which lock art to show. On enable it
 * selects the shop's current spell and refreshes everything. After that it redraws in response to
 * the shop's spell-selection and purchase events, which are attached in Start and removed in
 * OnDestroy. Button changes always go through a coroutine that fades the button group out, swaps
 * the active buttons and fades it back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSpells : SceneBase
{
	[SerializeField] private CanvasGroup GO_BuyButtons;

	[SerializeField] private Transform GO_SpellSpawnPoint;

	[SerializeField] private GameObject GO_Play;
	[SerializeField] private GameObject GO_BuyWithCoins;
	[SerializeField] private GameObject GO_BuyWithCrystals;
	[SerializeField] private GameObject GO_BuyWithCrystalsOnly;

	[SerializeField] private GameObject GO_Lock;
	[SerializeField] private GameObject GO_LockBackPassive;
	[SerializeField] private GameObject GO_LockBackActive;

	[SerializeField] private Text Text_SpellName_LeftPart;
	[SerializeField] private Text Text_SpellName_RightPart;

	private GameObject GO_Spell;

	private void Start()
	{
		// Attached in Start rather than OnEnable, so the handlers stay attached while the panel is
		// hidden.
		Shop.OnSpellSelected += OnSpellSelected;
		Shop.OnProductPurchased += OnProductPurchased;
	}

	private void OnEnable()
	{
		DataSpell spell = Shop.Spell;

		SpawnSpell(spell);
		// SetSpellName, UpdateButtons and UpdateLock read Shop.SelectedSpell rather than the local
		// spell, so the shop selection is made before they run.
		Shop.SelectSpell(spell);

		SetSpellName();
		// Every button is hidden at once, so a button from the previous visit does not show before
		// the fade coroutine picks the right one.
		SetButtonsActiveState(false);
		UpdateButtons();
		ShowSpells();
		UpdateLock();
	}

	private void OnDestroy()
	{
		Shop.OnSpellSelected -= OnSpellSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	private void OnSpellSelected(DataSpell spell)
	{
		SpawnSpell(spell);
		SetSpellName();
		UpdateButtons();
		UpdateLock();
	}

	private void OnProductPurchased(DataProduct product)
	{
		if (product is DataSpell)
		{
			UpdateButtons();
			// The lock is not hidden at once here; its Animator plays a fade-out instead, and
			// UpdateLock is not called.
			GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
		}
	}


	private void UpdateButtons()
	{
		StartCoroutine(FadeButtonsCoroutine());
	}

	/// <summary>
	/// Timeline: the group fades to alpha 0 over 0.16 s with input off, then 0.2 s pass, then every
	/// button is hidden and a 0.1 s fade back to 1 starts. The right buttons are switched on in
	/// that same frame, and input returns only when the fade-in completes. Stopping any running
	/// tween first lets a quick second call start from the current alpha instead of fighting the
	/// earlier tween.
	/// </summary>
	private IEnumerator FadeButtonsCoroutine()
	{
		GO_BuyButtons.interactable = false;
		iTween.Stop(GO_BuyButtons.gameObject);
		float startAlpha = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash("from", startAlpha, "to", 0f, "time", 0.16f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) =>
		{
			GO_BuyButtons.alpha = newValue;
		}), "onComplete", (System.Action)(() =>
		{
		}))); ;

		// The wait is slightly longer than the 0.16 s fade, so the group is fully transparent
		// before the buttons are swapped.
		yield return new WaitForSeconds(0.2f);

		GO_BuyButtons.interactable = false;
		SetButtonsActiveState(false);

		iTween.Stop(GO_BuyButtons.gameObject);
		float startAlpha2 = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash("from", startAlpha2, "to", 1f, "time", 0.1f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) =>
		{
			GO_BuyButtons.alpha = newValue;
		}), "onComplete", (System.Action)(() =>
		{
			GO_BuyButtons.interactable = true;
		})));


		DataSpell spell = Shop.SelectedSpell;

		GO_Play.SetActive(false);
		GO_BuyWithCoins.SetActive(false);
		GO_BuyWithCrystals.SetActive(false);
		GO_BuyWithCrystalsOnly.SetActive(false);

		//Если куплен
		if (spell.ProductState == ProductStates.Opened)
		{
			GO_Play.SetActive(true);
		}
		else
		{
			//Если продается только за кристаллы
			if (spell.Level - Shop.Player.Level > 0)
			{
				// For example, spell level 5 against player level 3 gives 2 > 0, so only the
				// crystal unlock is offered; at player level 5 or higher both prices appear.
				GO_BuyWithCrystalsOnly.SetActive(true);
				GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = "UNLOCK NOW " + spell.PriceInCrystals;
			}
			//Если можно купить обоими валютами
			else
			{
				GO_BuyWithCoins.SetActive(true);
				GO_BuyWithCrystals.SetActive(true);
				GO_BuyWithCoins.GetComponentInChildren<Text>().text = spell.PriceInCoins.ToString();
				GO_BuyWithCrystals.GetComponentInChildren<Text>().text = spell.PriceInCrystals.ToString();
			}

		}

	}

	private void SetButtonsActiveState(bool state)
	{
		GO_Play.SetActive(state);
		GO_BuyWithCoins.SetActive(state);
		GO_BuyWithCrystals.SetActive(state);
		GO_BuyWithCrystalsOnly.SetActive(state);
	}

	void ShowSpells()
	{
		ManagerGame.Instance.ShowSpells();

		if (Shop.OnNewItemsShown != null)
			Shop.OnNewItemsShown();
	}

	void UpdateLock()
	{
		//Если закрыт
		GO_Lock.SetActive(false);
		// The lock stays hidden unless the state is exactly Closed.
		if (Shop.SelectedSpell.ProductState == ProductStates.Closed)
		{
			GO_Lock.SetActive(true);

			//Если низкий уровень
			if (Shop.SelectedSpell.Level - ManagerGame.Instance.Player.Level > 0)
			{
				// Passive lock art is used while the spell's level is above the player's. Active
				// art is used once the player reaches it, for example spell 4 against player 4
				// gives 0.
				GO_LockBackPassive.SetActive(true);
				GO_LockBackActive.SetActive(false);
			}
			//Если высокий уровень
			else
			{
				GO_LockBackPassive.SetActive(false);
				GO_LockBackActive.SetActive(true);
			}

		}
	}


	void SpawnSpell(DataSpell spell)
	{
		// A destroyed or unset object tests false here. Destroy takes effect later in the frame,
		// while the replacement is created immediately.
		if (GO_Spell)
			Destroy(GO_Spell);

		ManagerSounds.PlayEffect("spell_" + spell.SpellID + "_core");

		// Both the prefab path and the core sound name are built from SpellID, so each spell needs
		// assets under matching names.
		GameObject prefabSpellCore = Resources.Load<GameObject>("Spells/Shop/Prefabs/spell_core_" + spell.SpellID);
		GO_Spell = Instantiate(prefabSpellCore, GO_SpellSpawnPoint);
		GO_Spell.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Each spawned copy gets its own Floating component, and that component goes away with the
		// copy.
		GO_Spell.AddComponent<Floating>();

		// The shared effect is stopped before it plays again, so each spawn restarts it.
		ManagerSounds.StopSound("fx_spell");
		ManagerSounds.PlayEffect("fx_spell");
	}

	void SetSpellName()
	{
		// A name is split at its first space across two labels; a one-word name leaves the right
		// label empty.
		string[] spellNameParts = Shop.SelectedSpell.Name.Split(' ');
		Text_SpellName_LeftPart.text = spellNameParts[0];

		// Joins the parts from index 1 onward. For example, "Ice Lance Storm" gives "Lance Storm"
		// here and "Ice" on the left.
		Text_SpellName_RightPart.text = string.Join(" ", spellNameParts, 1, spellNameParts.Length - 1);
	}

	public void Trigger_ButtonClick_GoBack()
	{
		PanelsManager.Instance.OpenCharsPanelFromSpellsPanel();

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	/// <summary>
	/// Only asks the shop to buy. The screen changes when the shop raises OnProductPurchased.
	/// </summary>
	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyProductWithCoins(Shop.SelectedSpell);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Shop.SelectedSpell);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

}
