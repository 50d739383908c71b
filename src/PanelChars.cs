/*
 * Runs the character shop screen: a 3D preview of the selected character, its wand and its spell,
 * plus the buy, play or rate button that fits that character. Each time the panel is enabled, it
 * re-applies the current character, spawns any missing previews, and refreshes buttons, lock and
 * badges. Shop's selection and purchase events, subscribed in Start and removed in OnDestroy,
 * repeat the refresh later. The static Instance lets item cards reach prefabGift. When the app
 * resumes after the rate popup, the selected character is granted if enough time has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelChars : SceneBase {

	[SerializeField]
	private CanvasGroup GO_BuyButtons;
    [SerializeField]
    private Transform GO_WandSpawnPoint;
    [SerializeField]
    private Transform GO_CharSpawnPoint;
    [SerializeField]
    private Transform GO_SpellSpawnPoint;
    [SerializeField]
    private GameObject Button_RateGame;
    [SerializeField]
	private GameObject GO_Play;
	[SerializeField]
	private GameObject GO_BuyWithCoins;
	[SerializeField]
	private GameObject GO_BuyWithCrystals;
	[SerializeField]
	private GameObject GO_BuyWithCrystalsOnly;
    [SerializeField]
    private GameObject GO_Lock;
    [SerializeField]
    private GameObject GO_LockBackPassive;
    [SerializeField]
    private GameObject GO_LockBackActive;
    [SerializeField]
	private GameObject prefabWandParticles;
    [SerializeField]
    private GameObject prefabCharSpawnParticles;
    [SerializeField]
	private NotificationItem _wandsNotification;
	[SerializeField]
	private NotificationItem _spellsNotification;
	[SerializeField]
	private CanvasGroup CanvasGroup_Button_Wands;
	[SerializeField]
	private CanvasGroup CanvasGroup_Button_Spells;

	private GameObject GO_Char;
    private GameObject GO_Wand;
    private GameObject GO_Spell;
    private GameObject GO_CharSpawnParticles;

    public GameObject Panel_ForceClick;
    public GameObject prefabGift;

    public static PanelChars _instance;
    public PopUpRate PopUp_Rate;
    /// <summary>
    /// Seconds the character swap waits; the old model stays until then, while the smoke particles
    /// restart at once.
    /// </summary>
    private float _charSpawnDelay = 0.2f;

    public static PanelChars Instance
    {
        get
        { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        Shop.OnCharSelected += OnCharSelected;
        Shop.OnProductPurchased += OnProductPurchased;
    }

    private void OnDestroy()
    {
        Shop.OnCharSelected -= OnCharSelected;
        Shop.OnProductPurchased -= OnProductPurchased;
    }
	
	private void OnEnable()
	{
        // Re-applies the character currently in use as the selection each time the panel opens.
        Shop.SelectChar(Shop.Character);

        // Previews survive disable and enable, so each is spawned only when missing.
        if (GO_Char == null)
        {
            SpawnChar(Shop.Character);
        }

        if (GO_Wand == null)
        {
            SpawnWand(Shop.Wand);
        }

        if (GO_Spell == null)
        {
            SpawnSpell(Shop.Spell);
        }

        // Every action button is hidden first; the fade coroutine started by UpdateButtons later
        // shows only the one that fits.
        SetButtonsActiveState(false);

		UpdateButtons();

		ShowChars();

		UpdateNotifications();

        UpdateLock();


        // GetInt returns 0 for an unset key, so the force-click overlay shows on the first enable
        // only and the ads button is closed then; later enables keep the overlay hidden.
        if (PlayerPrefs.GetInt("FirstLoad") == 0)
        {
            PlayerPrefs.SetInt("FirstLoad", 1);
            Panel_ForceClick.SetActive(true);
            ButtonAds.Instance.Close(false);
        }
        else
        {
            Panel_ForceClick.SetActive(false);
        }
    }

    private void OnDisable()
    {
    }

    private void OnCharSelected(DataChar character)
	{
        // The argument is ignored; the preview always follows Shop.SelectedChar.
        SpawnChar(Shop.SelectedChar);

        UpdateButtons();

        UpdateLock();
    }

	private void OnProductPurchased(DataProduct product)
	{
		// Only character purchases matter here; the lock plays its FadeOut animation rather than
		// being hidden at once.
		if (product is DataChar)
		{
			UpdateButtons();
            GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
        }
	}

	private void SpawnChar(DataChar character)
	{
        // Cancels a pending delayed spawn, so quick repeated selections spawn only the last
        // character; this also stops a running FadeButtonsCoroutine on this panel.
        StopAllCoroutines();
        StartCoroutine(SpawnCharDelayedCoroutine(character, _charSpawnDelay));

		// The particle object is created once; turning it off and on again restarts its effect.
		if (GO_CharSpawnParticles)
		{
			GO_CharSpawnParticles.SetActive(false);
			GO_CharSpawnParticles.SetActive(true);
		}
		else
		{
			GO_CharSpawnParticles = Instantiate(prefabCharSpawnParticles, GO_CharSpawnPoint);
			GO_CharSpawnParticles.transform.localPosition = new Vector3(0, 200, 0);
		}

		ManagerSounds.PlayEffect("fx_smokeburst");
	}

	private void SpawnWand(DataWand wand)
	{
        if (GO_Wand != null)
        {
            Destroy(GO_Wand);
        }

        // The prefab path comes from the id; for example, WandID 3 loads
        // Wands/Shop/Prefabs/Wand_3.
        GameObject go = Resources.Load<GameObject>("Wands/Shop/Prefabs/Wand_" + wand.WandID);

		GO_Wand = Instantiate(go, GO_WandSpawnPoint);
        GO_Wand.AddComponent<Floating>();
        GO_Wand.transform.localScale *= 0.8f;

        Instantiate(prefabWandParticles, GO_Wand.transform.Find("Point_Target"));
    }

    private void SpawnSpell(DataSpell spell)
    {
        if (GO_Spell != null)
        {
            Destroy(GO_Spell);
        }

        GameObject go = Resources.Load<GameObject>("Spells/Shop/Prefabs/spell_core_" + spell.SpellID);

        GO_Spell = Instantiate(go, GO_SpellSpawnPoint);
        GO_Spell.transform.localPosition = new Vector3(0, 0, 0);
        GO_Spell.transform.localScale = GO_Spell.transform.localScale * 0.7f;
        GO_Spell.AddComponent<Floating>();
    }

    /// <summary>
    /// After the delay, the old model is replaced. The new one is scaled by 275, then lifted by its
    /// Point_Bottom offset times the resulting x scale so its bottom rests on the spawn point. For
    /// example, with a prefab scale of 1 and Point_Bottom at y -0.5, the local y becomes 137.5.
    /// </summary>
    private IEnumerator SpawnCharDelayedCoroutine(DataChar character, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (GO_Char != null)
        {
            Destroy(GO_Char);
        }

        float scale = 1;
        GameObject go = Resources.Load<GameObject>("Chars/Game/Prefabs/ItemChar_" + character.CharID);

        GO_Char = Instantiate(go, GO_CharSpawnPoint);
        GO_Char.transform.localScale *= 275;
        scale = GO_Char.transform.localScale.x;

        Transform trBottom = GO_Char.transform.Find("Point_Bottom");
        GO_Char.transform.localPosition = new Vector3(0, -trBottom.localPosition.y * scale, 0);
    }

	private void UpdateButtons()
	{
		// Owned characters get their current wand respawned and the wand and spell buttons
		// enabled. Locked ones hide both previews and dim those buttons to 0.3 alpha, but only
		// when a wand preview exists.
		if (Shop.SelectedChar.ProductState == ProductStates.Opened)
		{
            SpawnWand(Shop.SelectedWand);

            GO_Spell.SetActive(true);

            CanvasGroup_Button_Wands.alpha = CanvasGroup_Button_Spells.alpha = 1;
			CanvasGroup_Button_Wands.interactable = CanvasGroup_Button_Spells.interactable = true;
		}
		else if (GO_Wand)
		{
			GO_Wand.SetActive(false);
            GO_Spell.SetActive(false);

            CanvasGroup_Button_Wands.alpha = CanvasGroup_Button_Spells.alpha = 0.3f;
			CanvasGroup_Button_Wands.interactable = CanvasGroup_Button_Spells.interactable = false;
		}

		StartCoroutine(FadeButtonsCoroutine());
	}

	/// <summary>
	/// Fades the buy buttons out over 0.16 s and waits 0.2 s, then hides every action button. It
	/// starts a 0.1 s fade back in and picks the button to show while that fade runs. Input returns
	/// only when the fade-in completes. iTween.Stop drops any fade left over from an earlier call.
	/// </summary>
	private IEnumerator FadeButtonsCoroutine()
	{
		GO_BuyButtons.interactable = false;

		iTween.Stop(GO_BuyButtons.gameObject);
		float startAlpha = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash(
		"from", startAlpha,
		"to", 0f,
		"time", 0.16f,
		"easetype", iTween.EaseType.linear,
		"onupdate", (System.Action<float>)((float newValue) =>  {	GO_BuyButtons.alpha = newValue; }),
		"onComplete", (System.Action)(() => {}
		)));

		yield return new WaitForSeconds(0.2f);

		GO_BuyButtons.interactable = false;
        SetButtonsActiveState(false);

		iTween.Stop(GO_BuyButtons.gameObject);
		float startAlpha2 = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash(
		"from", startAlpha2,
		"to", 1.0f,
		"time", 0.1f,
		"easetype", iTween.EaseType.linear,
		"onupdate", (System.Action<float>)((float newValue) =>  {	GO_BuyButtons.alpha = newValue; }),
		"onComplete", (System.Action)(() => { GO_BuyButtons.interactable = true; }
		)));

        // Button choice in order: rate button for the rate-reward character while it is closed and
        // canShowRate is 1; Play when owned; crystals-only unlock when the character's level is
        // above the player's (for example 8 against 5); otherwise both coin and crystal prices.
        int rateState = PlayerPrefs.GetInt("canShowRate");

        DataChar character = Shop.SelectedChar;

        if (character.ProductState == ProductStates.Closed && character.CharID == ManagerGame.Instance.RateRewardCharId && rateState == 1)
        {
            Button_RateGame.SetActive(true);
        }
		else if (character.ProductState == ProductStates.Opened)
		{
			GO_Play.SetActive(true);
		}
		else if (character.Level - Shop.Player.Level > 0)
        {
            GO_BuyWithCrystalsOnly.SetActive(true);
            GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = "UNLOCK NOW " + character.PriceInCrystals;
        }
		else
		{
			GO_BuyWithCoins.SetActive(true);
			GO_BuyWithCrystals.SetActive(true);

			GO_BuyWithCoins.GetComponentInChildren<Text>().text = character.PriceInCoins.ToString();
			GO_BuyWithCrystals.GetComponentInChildren<Text>().text = character.PriceInCrystals.ToString();
		}

	}

    private void SetButtonsActiveState(bool state)
    {
        Button_RateGame.SetActive(state);
        GO_Play.SetActive(state);
        GO_BuyWithCoins.SetActive(state);
        GO_BuyWithCrystals.SetActive(state);
        GO_BuyWithCrystalsOnly.SetActive(state);
    }

    private void ShowChars()
	{
		ManagerGame.Instance.ShowChars();
		// The null check keeps the event call from throwing when nothing is subscribed.
		if (Shop.OnNewItemsShown != null)
		{
			Shop.OnNewItemsShown();
		}
	}

    private void UpdateNotifications()
    {
        _wandsNotification.SetValue(ManagerGame.Instance.NewWands);
        _spellsNotification.SetValue(ManagerGame.Instance.NewSpells);
    }

    private void UpdateLock()
    {
        // The lock is hidden first and shown only for closed characters; the passive back marks a
        // character above the player's level, the active back one the player can buy now.
        GO_Lock.SetActive(false);

        if (Shop.SelectedChar.ProductState == ProductStates.Closed)
        {
            GO_Lock.SetActive(true);

            if (Shop.SelectedChar.Level - ManagerGame.Instance.Player.Level > 0)
            {
                GO_LockBackPassive.SetActive(true);
                GO_LockBackActive.SetActive(false);
            }
            else
            {
                GO_LockBackPassive.SetActive(false);
                GO_LockBackActive.SetActive(true);
            }
        }
    }

    public void Trigger_ButtonClick_RateGame()
    {
        // Cleared before the popup opens; OnApplicationPause treats a positive timeStamp as a
        // pending rate visit.
        PopUp_Rate.timeStamp = 0;
        PopUp_Rate.gameObject.SetActive(true);
    }

    /// <summary>
    /// On resume with a positive timeStamp, the selected character is granted if at least the RATE
    /// reward's param seconds have passed. For example, param 10 and 12 seconds away grants it.
    /// Either way timeStamp is cleared, so the check runs once per visit.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {

        }
        else
        {
            if (0 < PopUp_Rate.timeStamp)
            {
                double elapsed = Common.SecondsElapsed(PopUp_Rate.timeStamp);
                DataRewardRow dataReward = PanelRewards.dataRewards.GetDataReward(RewardType.RATE);

                if (dataReward.param <= elapsed)
                {
                    Shop.SetChar(Shop.SelectedChar);
                    // Raising OnProductPurchased here makes this panel and the item cards refresh
                    // just as after a purchase.
                    if (Shop.OnProductPurchased != null)
                    {
                        Shop.OnProductPurchased(Shop.SelectedChar);
                    }
                }
                else
                {

                }

                PopUp_Rate.timeStamp = 0;
            }
        }
    }

    #region Button click

    public void Trigger_ButtonClick_OpenPanelWands()
	{
		PanelsManager.Instance.OpenWandsFromChars();
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

	public void Trigger_ButtonClick_OpenPanelSpells()
	{
		PanelsManager.Instance.OpenSpellsFromChars();
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyProductWithCoins(Shop.SelectedChar);
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Shop.SelectedChar);
        ManagerSounds.PlayEffect("fx_buttonclick");
    }
    #endregion
}
