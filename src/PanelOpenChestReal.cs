/*
 * Runs the full-screen flow for opening won chests: show a closed chest, open it, let the player
 * pick one of three cards, apply the reward, then move on to the next pending chest or close.
 * Activate fills the header for the way the chest was won, sets the chest sprites and plays a
 * fade-then-scale intro, and input stays off until that intro ends. Opening the chest shows the
 * cards after short delays. Picking a card asks the chest data for three rewards: the first goes
 * to the picked card and becomes the prize, and the other two fill the remaining cards. After
 * timed reveals, the buttons that fit the prize type appear. Select, Continue and Collect apply
 * the prize through OpenItem and then call TryToClose, which removes the chest from the player and
 * either hides the panel or re-activates it with the next chest. The current chest and the picked
 * prize are held in fields that these steps share.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelOpenChestReal : MonoBehaviour
{
    /// <summary>
    /// Card handling indexes entries 0, 1 and 2 directly, so this list needs at least three cards.
    /// </summary>
    public List<ItemCard> arrayItemCard;
    public CanvasGroup canvasGroup;
    public GameObject GO_Container;
    /// <summary>
    /// Hidden while the intro runs and updated once the chest has finished scaling in.
    /// </summary>
    public ChestsCount Chests_Count;

    [Header("Common")]
    [SerializeField] private Image Image_ChestClosed;
    [SerializeField] private Image Image_ChestOpened;
    [SerializeField] private Image Image_ChestOnLine;
    [SerializeField] private GameObject GO_TapToOpen;
    [SerializeField] private GameObject GO_ChooseCard;
    [SerializeField] private GameObject GO_ChestCards;
    [SerializeField] private GameObject GO_OpenChest;
    [SerializeField] private GameObject GO_Ads;
    [SerializeField] private GameObject GO_Level;
    [SerializeField] private GameObject GO_Task;
    [SerializeField] private CanvasGroup Buttons_Actions;
    [SerializeField] private GameObject GO_Button_Collect;
    [SerializeField] private GameObject GO_Button_Select;
    [SerializeField] private GameObject GO_Button_Continue;
    [SerializeField] private GameObject GO_Button_OpenPriceChest;
    [SerializeField] private GameObject GO_Particles_ChestClosed;
    [SerializeField] private GameObject GO_Particles_ChestOpened;
    [SerializeField] private GameObject GO_Particles_ChestOpen;

    [Header("Level")]
    [SerializeField] private GameObject GO_Chests;
    [SerializeField] private RectTransform RectTransform_LevelChestSpawnPoint;
    [SerializeField] private RectTransform RectTransform_ProgressBackground;
    [SerializeField] private Text Text_LevelFrom;
    [SerializeField] private Text Text_LevelTo;
    [SerializeField] private Image Image_ProgressForeground;
    /// <summary>
    /// Destroyed and cleared on each level-type activation if it exists.
    /// </summary>
    private ItemChest _itemChestOnLevelLine;

    [Header("Task")]
    [SerializeField] private Text Text_LocationName;
    [SerializeField] private Text Text_EnemiesKilled;
    [SerializeField] private Image Image_Enemy;

    /// <summary>
    /// Chest currently on screen; set by Activate and removed from the player by TryToClose or
    /// OpenNewChest.
    /// </summary>
    private DataWonChest _dataWonChest;
    private Transform _trChest;
    /// <summary>
    /// Prize won from the picked card (always the first reward from GetReward); OpenItem and the
    /// button handlers read it, so it is only meaningful after a card has been picked.
    /// </summary>
    private DataPrice _dataPrice;

    public System.Action callBackFinished;


    /// <summary>
    /// Sound ID of the ambient loop, kept so the loop can be stopped before a new one starts and
    /// when the panel hides.
    /// </summary>
    private int _soundIDBackground;

    private void Awake()
    {
        
    }

    /// <summary>
    /// Entry point for each chest, including the next one after a reward is claimed, so every piece
    /// of visual state is reset here instead of assumed.
    /// </summary>
    public void Activate(DataWonChest dataWonChest)
    {
        // Main music is lowered to volume 0 while the panel is open; Hide raises it back to 1.
        ItemAudioSource music = ManagerSounds.GetItemAudioSource("music");
        if (music != null)
        {
            music.ChangeVolume(0f, 0.1f);
        }

        // Action buttons start invisible and disabled; OnChestCardOpenedCoroutine fades them in
        // once a card is revealed.
        Chests_Count.gameObject.SetActive(false);
        gameObject.SetActive(true);
        _trChest = Image_ChestClosed.transform;
        Buttons_Actions.alpha = 0.0f;
        Buttons_Actions.interactable = false;

        ButtonAds.Instance.Close();

        GO_Container.SetActive(true);

        _dataWonChest = dataWonChest;

        UpdateClosedChestUI();
        SpawnClosedChest();

        // Chest starts at zero scale so the second tween can grow it in.
        _trChest.localScale = Vector3.zero;

        // Input stays off during the intro, so a tap before the chest has landed does nothing.
        canvasGroup.interactable = false;
        canvasGroup.alpha = 0.0f;

        // Two chained tweens: after a 0.2 s delay the panel fades in over 0.2 s, then after 0.1 s
        // more the chest scales from 0 to 1 over 0.2 s with overshoot, so the chest is ready about
        // 0.7 s after Activate.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "delay", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", (Action<float>)((newValue) =>
        {
            canvasGroup.alpha = newValue;
        }), "onComplete", (Action)(() =>
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<float>)((newValue) =>
            {
                _trChest.localScale = new Vector3(newValue, newValue, newValue);
            }), "onComplete", (Action)(() =>
            {
                // Only when the scale-in completes do input, the closed-chest particles and the
                // chest counter come on.
                canvasGroup.interactable = true;
                GO_Particles_ChestClosed.SetActive(true);
                Chests_Count.UpdateCount();
            })));
        })));

        // Stopping the previous ambient sound first keeps re-activation for a following chest from
        // stacking two loops.
        ManagerSounds.StopSound(_soundIDBackground);
        _soundIDBackground = ManagerSounds.PlayEffect("fx_magicambient", 0.5f);

        // In the game scene the scene is also told to make a blank finish before the chest is
        // shown.
        if (ManagerApp.currentSceneID == AppScene.GAME)
        {
            SceneGame.Instance.MakeBlankFinish();
        }
    }

    /// <summary>
    /// Closes the panel visuals, stops the ambient loop, returns the panel manager to its screens
    /// when one exists and brings the music back to volume 1.
    /// </summary>
    public void Hide()
    {
        GO_Container.SetActive(false);

        ManagerSounds.StopSound(_soundIDBackground);

        if (PanelsManager.Instance != null)
        {
            PanelsManager.Instance.BackToScreens();
        }
        ItemAudioSource music = ManagerSounds.GetItemAudioSource("music");
        if (music != null)
        {
            music.ChangeVolume(1f, 0.1f);
        }
    }

    /// <summary>
    /// Puts every card face-down, hides every stage, button and particle group, and then shows the
    /// single header that fits how the chest was won.
    /// </summary>
    void UpdateClosedChestUI()
    {
        for (int i = 0; i < arrayItemCard.Count; i++)
            arrayItemCard[i].ToDefault();   

        GO_ChooseCard.SetActive(false);
        GO_ChestCards.SetActive(false);
        GO_OpenChest.SetActive(true);

        GO_Button_Collect.SetActive(false);
        GO_Button_Select.SetActive(false);
        GO_Button_Continue.SetActive(false);
        GO_Button_OpenPriceChest.SetActive(false);

        GO_Particles_ChestClosed.SetActive(false);
        GO_Particles_ChestOpened.SetActive(false);
        GO_Particles_ChestOpen.SetActive(false);

        GO_TapToOpen.SetActive(false);
        GO_Ads.SetActive(false);
        GO_Level.SetActive(false);
        GO_Task.SetActive(false);

        // A won type with no branch shows no header at all.
        if (_dataWonChest.WonType == ChestWonType.Buy)
        {
            GO_TapToOpen.SetActive(true);
        }
        else if (_dataWonChest.WonType == ChestWonType.Ads)
        {
            GO_Ads.SetActive(true);
        }
        else if (_dataWonChest.WonType == ChestWonType.Level)
        {
            GO_Level.SetActive(true);

            // The level header shows the current level and the next one, e.g. Level 4 gives "4"
            // and "5".
            Text_LevelFrom.text = _dataWonChest.Level.ToString();
            Text_LevelTo.text = (_dataWonChest.Level + 1).ToString();

            // Image.fillAmount is clamped to 0..1, so ChestPercent is read as a fraction of the
            // bar.
            Image_ProgressForeground.fillAmount = _dataWonChest.ChestPercent;

            if (_itemChestOnLevelLine)
            {
                Destroy(_itemChestOnLevelLine.gameObject);
                _itemChestOnLevelLine = null;
            }
            // The chest marker follows the bar: with a 400-unit bar and ChestPercent 0.25 it sits
            // at x = 100, keeping its y.
            RectTransform_LevelChestSpawnPoint.anchoredPosition = new Vector2(RectTransform_ProgressBackground.rect.width * _dataWonChest.ChestPercent, RectTransform_LevelChestSpawnPoint.anchoredPosition.y);
        }
        else if (_dataWonChest.WonType == ChestWonType.Task)
        {
            GO_Task.SetActive(true);

            Text_LocationName.text = ManagerGame.Instance.GetLocationByID(_dataWonChest.LocationID).Name.ToUpper();
            Text_EnemiesKilled.text = _dataWonChest.CompletionScore + " / " + _dataWonChest.CompletionScore;
            Image_Enemy.sprite = ManagerResources.Instance.GetSprite_Char(_dataWonChest.EnemyID);
        }
    }

    /// <summary>
    /// Hides the "choose a card" prompt at once, then starts the delayed button reveal.
    /// </summary>
    void OnChestCardOpened()
    {
        GO_ChooseCard.SetActive(false);
        StartCoroutine(OnChestCardOpenedCoroutine());
    }

    /// <summary>
    /// Waits 1.5 s so the flips can play, then fades the action row in over 0.16 s and makes it
    /// clickable only when the fade ends.
    /// </summary>
    IEnumerator OnChestCardOpenedCoroutine()
    {
        yield return new WaitForSeconds(1.5f);

        Buttons_Actions.alpha = 0.0f;
        Buttons_Actions.interactable = false;
        iTween.ValueTo(Buttons_Actions.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.16f, "easetype", iTween.EaseType.linear, "onupdate", (Action<float>)((newValue) =>
        {
            Buttons_Actions.alpha = newValue;
        }), "onComplete", (Action)(() =>
        {
            Buttons_Actions.interactable = true;
        })));

        // The visible buttons depend on the prize: items offer Select and Continue, boosts only
        // Continue, coins or crystals Collect, and a chest prize the button that opens it.
        if (_dataPrice.rewardType == RewardTypes.ItemChar || _dataPrice.rewardType == RewardTypes.ItemWand || _dataPrice.rewardType == RewardTypes.ItemSpell)
        {
            GO_Button_Select.SetActive(true);
            GO_Button_Continue.SetActive(true);
        }
        else if (_dataPrice.rewardType == RewardTypes.Boost_X2 || _dataPrice.rewardType == RewardTypes.Boost_BIGWAND || _dataPrice.rewardType == RewardTypes.Boost_SHIELD || _dataPrice.rewardType == RewardTypes.Boost_POWERSHOT)
        {
            GO_Button_Continue.SetActive(true);
        }
        else if (_dataPrice.rewardType == RewardTypes.RandCoins || _dataPrice.rewardType == RewardTypes.RandCrystals)
        {
            GO_Button_Collect.SetActive(true);
        }
        else if (_dataPrice.rewardType == RewardTypes.ItemChest)
        {
            GO_Button_OpenPriceChest.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the closed, opened and level-line chest sprites for the current chest and shows the
    /// closed one.
    /// </summary>
    void SpawnClosedChest()
    {
        // With a chest index of 2 the names are "chest_2" for closed and level-line and
        // "chest_2_opened" for the opened sprite.
        Image_ChestClosed.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(_dataWonChest.ChestID));
        Image_ChestOpened.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(_dataWonChest.ChestID) + "_opened");
        Image_ChestOnLine.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(_dataWonChest.ChestID));
        Image_ChestClosed.gameObject.SetActive(true);
        Image_ChestOpened.gameObject.SetActive(false);
    }

    void SpawnOpenedChest()
    {
        Image_ChestClosed.gameObject.SetActive(false);
        Image_ChestOpened.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tap handler for the closed chest: it logs the chest ID to analytics, hides the header and
    /// tap area, then plays the opening sequence.
    /// </summary>
    public void Trigger_ButtonClick_OpenChest()
    {
        ManagerAnalytics.Analytics_NewDesignEvent("chestOpened:" + _dataWonChest.ChestID);

        GO_TapToOpen.SetActive(false);
        GO_Ads.SetActive(false);
        GO_Level.SetActive(false);
        GO_Task.SetActive(false);

        GO_OpenChest.SetActive(false);

        // The prompt comes 0.6 s after the tap, after the opened chest and the cards have appeared
        // at 0.3 s.
        StartCoroutine(DelayShow());

        GO_Particles_ChestClosed.SetActive(true);
        GO_Particles_ChestOpened.SetActive(true);
        GO_Particles_ChestOpen.SetActive(true);

        ManagerSounds.PlayEffect("fx_chestunlock");

        ManagerTime.Instance.Delay(0.3f, () =>
        {
            SpawnOpenedChest();

            GO_ChestCards.SetActive(true);
        });
    }

    /// <summary>
    /// Delay between the opened chest appearing and the prompt asking the player to pick a card.
    /// </summary>
    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(0.6f);

        GO_ChooseCard.SetActive(true);
    }

    /// <summary>
    /// Handles a card pick. The rewards are drawn only now, so the picked card always holds
    /// dataPrices[0], which becomes the prize, whatever its position.
    /// </summary>
    public void Trigger_ButtonClick_OpenCard(ItemCard itemCard)
    {
        arrayItemCard[0].EnableCard(false);
        arrayItemCard[1].EnableCard(false);
        arrayItemCard[2].EnableCard(false);

        // GetReward must return at least three prices, since indexes 0..2 are read.
        DataChest dataChest = ManagerGame.Instance.GetChestByID(_dataWonChest.ChestID);
        DataPrice[] dataPrices = dataChest.GetReward();

        _dataPrice = dataPrices[0];
        itemCard.SetData(dataPrices[0]);
        // The two other cards take rewards 1 and 2. Picking card 2, for example, gives card 1
        // reward 1 and card 0 reward 2.
        if (itemCard == arrayItemCard[0])
        {
            arrayItemCard[1].SetData(dataPrices[1]);
            arrayItemCard[2].SetData(dataPrices[2]);
        }
        else if (itemCard == arrayItemCard[1])
        {
            arrayItemCard[0].SetData(dataPrices[1]);
            arrayItemCard[2].SetData(dataPrices[2]);
        }
        else if (itemCard == arrayItemCard[2])
        {
            arrayItemCard[1].SetData(dataPrices[1]);
            arrayItemCard[0].SetData(dataPrices[2]);
        }

        // The picked card flips at once and the button reveal starts 1.5 s later.
        itemCard.Trigger_ButtonClick_OpenCard();
        OnChestCardOpened();

        ManagerSounds.PlayEffect("fx_success1");

        // The other cards flip 0.9 s later, before the action buttons appear.
        StartCoroutine(DelayOtherCardsOpen(itemCard));
    }

    /// <summary>
    /// AutoOpenCard skips cards already revealed, so this loop only flips the two cards that were
    /// not picked.
    /// </summary>
    IEnumerator DelayOtherCardsOpen(ItemCard itemCard)
    {
        yield return new WaitForSeconds(0.9f);

        for (int i = 0; i < arrayItemCard.Count; i++)
        {
            if (arrayItemCard[i] != itemCard)
            {
                arrayItemCard[i].AutoOpenCard();
            }
        }
        ManagerSounds.PlayEffect("fx_cardflip");
    }

    /// <summary>
    /// Applies the picked prize to the player: it unlocks a character, wand or spell, adds boost
    /// seconds, or adds coins or crystals with a sound and an analytics event. A chest prize is not
    /// handled here.
    /// </summary>
    void OpenItem()
    {
        if (_dataPrice.rewardType == RewardTypes.ItemChar)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Chars char_ = (Chars)System.Enum.Parse(typeof(Chars), rewardValueName);
            DataChar dataChar = ManagerGame.Instance.GetCharByID(char_);
            dataChar.Open();
        }
        else if (_dataPrice.rewardType == RewardTypes.ItemWand)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Wands wand = (Wands)System.Enum.Parse(typeof(Wands), rewardValueName);
            DataWand dataWand = ManagerGame.Instance.GetWandByID(wand);
            dataWand.Open();
        }
        else if (_dataPrice.rewardType == RewardTypes.ItemSpell)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Spells spell = (Spells)System.Enum.Parse(typeof(Spells), rewardValueName);
            DataSpell dataSpell = ManagerGame.Instance.GetSpellByID(spell);
            dataSpell.Open();
        }
        else if (_dataPrice.rewardType == RewardTypes.Boost_BIGWAND || _dataPrice.rewardType == RewardTypes.Boost_POWERSHOT || _dataPrice.rewardType == RewardTypes.Boost_SHIELD || _dataPrice.rewardType == RewardTypes.Boost_X2)
        {
            // For boosts the value is a number of seconds added to the boost's data.
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Boosts boost = (Boosts)System.Enum.Parse(typeof(Boosts), rewardValueName);
            DataBoost dataBoost = Shop.GetBoostById(boost);
            dataBoost.AddSeconds(_dataPrice.value);
        }
        else if (_dataPrice.rewardType == RewardTypes.RandCoins)
        {
            // Currency is added by the prize value, and the same amount is reported with the chest
            // ID as the source.
            ManagerGame.Instance.Player.AddCoins(_dataPrice.value);
            ManagerSounds.PlayEffect("fx_addcoins");

            ManagerAnalytics.Analytics_ResourceAdd("Coins", _dataPrice.value, "fromchest", _dataWonChest.ChestID.ToString());
        }
        else if (_dataPrice.rewardType == RewardTypes.RandCrystals)
        {
            ManagerGame.Instance.Player.AddCrystals(_dataPrice.value);
            ManagerSounds.PlayEffect("fx_addcrystals");

            ManagerAnalytics.Analytics_ResourceAdd("Crystals", _dataPrice.value, "fromchest", _dataWonChest.ChestID.ToString());
        }
    }

    /// <summary>
    /// Select button for item prizes: it unlocks the item through OpenItem first and only then
    /// equips it, so the shop never equips an item that is still locked.
    /// </summary>
    public void Trigger_ButtonClick_Select()
    {
        OpenItem();

        if (_dataPrice.rewardType == RewardTypes.ItemChar)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Chars char_ = (Chars)System.Enum.Parse(typeof(Chars), rewardValueName);
            Shop.SetCharFromChest(Shop.GetCharById(char_));
        }
        else if (_dataPrice.rewardType == RewardTypes.ItemWand)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Wands wand = (Wands)System.Enum.Parse(typeof(Wands), rewardValueName);
            Shop.SetWand(Shop.GetWandById(wand));
        }
        else if (_dataPrice.rewardType == RewardTypes.ItemSpell)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Spells spell = (Spells)System.Enum.Parse(typeof(Spells), rewardValueName);
            Shop.SetSpell(Shop.GetSpellById(spell));
        }

        ManagerSounds.PlayEffect("fx_success2");

        // If won chests remain, the panel restarts with the next one; otherwise the flow leaves
        // either through the panel manager or the game scene's normal finish.
        if (!TryToClose())
        {
            Activate(ManagerGame.Instance.Player.GetLastChest());
        }
        else
        {
            if (ManagerApp.currentSceneID != AppScene.GAME)
            {
                PanelsManager.Instance.OnChestPriceReceived();
            }
            else
            {
                SceneGame.Instance.NormalFinish();
            }
        }
    }

    /// <summary>
    /// Swaps the current chest for the chest won as a prize: it removes the current one, adds the
    /// new one through AddChestForBuy and restarts the panel with GetLastChest. It does nothing for
    /// other prize types.
    /// </summary>
    public void Trigger_ButtonClick_OpenNewChest()
    {
        if (_dataPrice.rewardType == RewardTypes.ItemChest)
        {
            string rewardValueName = _dataPrice.rewardValueID.ToString();
            Chests chest = (Chests)System.Enum.Parse(typeof(Chests), rewardValueName);
            // Removing before adding keeps the pending chest count right, since the new chest
            // takes the old one's place.
            ManagerGame.Instance.Player.RemoveWonChest(_dataWonChest);
            ManagerGame.Instance.Player.AddChestForBuy(chest);
            ManagerSounds.StopSound(_soundIDBackground);
            Activate(ManagerGame.Instance.Player.GetLastChest());
        }
    }

    /// <summary>
    /// Collect is the same as Continue; both apply the prize and move on.
    /// </summary>
    public void Trigger_ButtonClick_Collect()
    {
        Trigger_ButtonClick_Continue();
    }

    /// <summary>
    /// Continue for boosts, currency or items the player does not equip: it applies the prize, then
    /// closes or shows the next chest, as Select does.
    /// </summary>
    public void Trigger_ButtonClick_Continue()
    {
        OpenItem();

        if (TryToClose())
        {
            if (ManagerApp.currentSceneID != AppScene.GAME)
            {
                PanelsManager.Instance.OnChestPriceReceived();
            }
            else
            {
                SceneGame.Instance.NormalFinish();
            }
        }
        else
        {
            Activate(ManagerGame.Instance.Player.GetLastChest());
        }

    }

    /// <summary>
    /// Marks the current chest as claimed and plays a click sound. It returns true only after
    /// hiding the panel when no won chests remain, and returns false with the panel still open when
    /// more remain.
    /// </summary>
    bool TryToClose()
    {
        ManagerGame.Instance.Player.RemoveWonChest(_dataWonChest);
        ManagerSounds.PlayEffect("fx_buttonclick");
        // Hide here also restores the music and sends the panel manager back to its screens.
        if (ManagerGame.Instance.Player.GetWonChestsCount() == 0)
        {
            GO_Container.SetActive(false);
            gameObject.SetActive(false);
            Hide();

            return true;
        }

        return false;
    }
}
