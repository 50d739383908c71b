/*
 * Runs the wand shop screen. It spawns the selected wand's prefab with tip particles, fades the
 * wand's sprite out and in when the selection changes, and chooses which play or buy button and
 * which lock art to show. On enable it makes the shop's current wand the selected one and
 * refreshes. After that it reacts to the shop's wand-selection and purchase events. Buttons change
 * through a fade-out, swap, fade-in coroutine. A wand swap stops the particles, fades the old
 * sprite, replaces the object and fades the new one in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelWands : SceneBase
{
	[SerializeField] private CanvasGroup GO_BuyButtons;
	[SerializeField] private Transform GO_WandSpawnPoint;
	[SerializeField] private GameObject GO_Play;
	[SerializeField] private GameObject GO_BuyWithCoins;
	[SerializeField] private GameObject GO_BuyWithCrystals;
	[SerializeField] private GameObject GO_BuyWithCrystalsOnly;

	[SerializeField] private GameObject GO_Lock;
	[SerializeField] private GameObject GO_LockBackPassive;
	[SerializeField] private GameObject GO_LockBackActive;

	[SerializeField] private GameObject prefabWandTipParticles;


	private GameObject GO_Wand;
	private ParticleSystem _wandParticles;
	/// <summary>
	/// Seconds for a full alpha sweep. Each frame alpha moves by deltaTime / 0.1, which is about
	/// 0.167 at 60 fps, so a fade takes about 6 frames.
	/// </summary>
	private float _wandFadeDuration = 0.1f;

	void Start()
	{
		Shop.OnWandSelected += OnWandSelected;
		Shop.OnProductPurchased += OnProductPurchased;
	}

	private void OnEnable()
	{
		DataWand wand = Shop.Wand;
		// The selected wand is set before UpdateButtons and UpdateLock read Shop.SelectedWand.
		Shop.SelectedWand = Shop.Wand;

		SpawnWand(wand);
		// The freshly spawned wand starts at alpha 0 and rises to 1.
		StartCoroutine(FadeInWand());

		SetButtonsActiveState(false);
		UpdateButtons();
		ShowWands();
		UpdateLock();
	}

	private void OnDestroy()
	{
		Shop.OnWandSelected -= OnWandSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	private void OnWandSelected(DataWand wand)
	{
		// Cancels a half-done wand fade so that two swaps never overlap. This also cancels a
		// running FadeButtonsCoroutine, which UpdateButtons restarts two lines below.
		StopAllCoroutines();
		StartCoroutine(FadeOutInWand(wand));
		UpdateButtons();
		UpdateLock();
	}

	private void OnProductPurchased(DataProduct product)
	{
		if (product is DataWand)
		{
			UpdateButtons();
			GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
		}
	}

	private void SetButtonsActiveState(bool state)
	{
		GO_Play.SetActive(state);
		GO_BuyWithCoins.SetActive(state);
		GO_BuyWithCrystals.SetActive(state);
		GO_BuyWithCrystalsOnly.SetActive(state);
	}

	private void UpdateButtons()
	{
		StartCoroutine(FadeButtonsCoroutine());
	}

	/// <summary>
	/// Uses the same timing as the spell panel: 0.16 s fade out, 0.2 s wait, hide all buttons, 0.1
	/// s fade in, with input restored when the fade-in completes.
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


		DataWand wand = Shop.SelectedWand;

		//Если куплен
		if (wand.ProductState == ProductStates.Opened)
		{
			GO_Play.SetActive(true);
		}
		else
		{
			//Если продается только за кристаллы
			if (wand.Level - Shop.Player.Level > 0)
			{
				// For example, wand level 6 against player level 4 gives 2 > 0, so only the
				// crystal unlock is shown.
				GO_BuyWithCrystalsOnly.SetActive(true);
				GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = "UNLOCK NOW " + wand.PriceInCrystals;
			}
			//Если можно купить обоими валютами
			else
			{
				GO_BuyWithCoins.SetActive(true);
				GO_BuyWithCrystals.SetActive(true);
				GO_BuyWithCoins.GetComponentInChildren<Text>().text = wand.PriceInCoins.ToString();
				GO_BuyWithCrystals.GetComponentInChildren<Text>().text = wand.PriceInCrystals.ToString();
			}

		}
	}

	private void ShowWands()
	{
		ManagerGame.Instance.ShowWands();

		if (Shop.OnNewItemsShown != null)
			Shop.OnNewItemsShown();
	}

	void UpdateLock()
	{
		//Если закрыт
		GO_Lock.SetActive(false);
		// The lock stays hidden unless the state is exactly Closed. Passive art is used while the
		// wand's level is above the player's.
		if (Shop.SelectedWand.ProductState == ProductStates.Closed)
		{
			GO_Lock.SetActive(true);

			//Если низкий уровень
			if (Shop.SelectedWand.Level - ManagerGame.Instance.Player.Level > 0)
			{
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


	void SpawnWand(DataWand wand)
	{
		if (GO_Wand)
			Destroy(GO_Wand);

		GameObject prefabWand = Resources.Load<GameObject>("Wands/Shop/Prefabs/Wand_" + wand.WandID);

		GO_Wand = Instantiate(prefabWand, GO_WandSpawnPoint);
		// Tilted 20 degrees about z in world space and scaled to 0.35 of its parent.
		GO_Wand.transform.eulerAngles = new Vector3(0f, 0f, 20f);
		GO_Wand.transform.localScale = Vector3.one * 0.35f;


		// Particles are parented to the wand's Point_Target child, so they follow the tip and are
		// destroyed with the wand.
		_wandParticles = Instantiate(prefabWandTipParticles, GO_Wand.transform.Find("Point_Target")).GetComponent<ParticleSystem>();

		ManagerSounds.PlayEffect("fx_wand");
	}

	void StopParticles()
	{
		if (_wandParticles)
		{
			var main = _wandParticles.main;
			// Stop halts emission, and the 15x speed-up makes the remaining particles finish
			// within the short fade instead of lingering.
			main.simulationSpeed = 15f;
			_wandParticles.Stop();
		}
	}

	private IEnumerator FadeOutInWand(DataWand wand)
	{
		StopParticles();

		// On the first swap there is no wand yet, so the fade-out is skipped.
		if (GO_Wand)
			yield return StartCoroutine(FadeOutWand());

		SpawnWand(wand);
		yield return StartCoroutine(FadeInWand());
	}

	private IEnumerator FadeOutWand()
	{
		var wandSprite = GO_Wand.GetComponent<SpriteRenderer>();
		Color color = wandSprite.color;
		color.a = 1f;
		// Alpha restarts from 1, so an interrupted fade-in jumps to full before fading. The last
		// value written can go below 0, for example 0.05 - 0.167.
		while (color.a > 0f)
		{
			color.a -= Time.deltaTime / _wandFadeDuration;
			wandSprite.color = color;
			yield return null;
		}
	}

	private IEnumerator FadeInWand()
	{
		var wandSprite = GO_Wand.GetComponent<SpriteRenderer>();
		Color color = wandSprite.color;
		color.a = 0f;
		// The last frame can push alpha slightly above 1 before the loop ends.
		while (color.a < 1f)
		{
			color.a += Time.deltaTime / _wandFadeDuration;
			wandSprite.color = color;
			yield return null;
		}
	}




	public void Trigger_ButtonClick_GoBack()
	{
		PanelsManager.Instance.OpenCharsPanelFromWandsPanel();

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Trigger_ButtonClick_BuyWithCoins()
	{
		// Only asks the shop to buy. The screen changes through OnProductPurchased.
		Shop.BuyProductWithCoins(Shop.SelectedWand);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Shop.SelectedWand);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

}
