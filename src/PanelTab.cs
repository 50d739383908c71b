/*
 * Tab bar controller, reachable through the static Instance set in Awake. It subscribes to Shop
 * events in Start and drops them in OnDestroy, keeping the location and character icons, the
 * new-items badge and a not-enough-currency alert in step with the shop. Clicking a tab calls
 * PanelDoorMenu.CloseOpen and swaps the highlighted ButtonTab. After the door closing time, it
 * asks PanelsManager to load that tab's scene. Alert hiding and the delayed scene switch both run
 * as coroutines here, and each start calls StopAllCoroutines, so starting one cancels a pending
 * other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelTab : MonoBehaviour
{
    static PanelTab _instance;
    public static PanelTab Instance
    {
        get
        {
            return _instance;
        }
    }

    //FIELDS
    ButtonTab _currentSelectedButtonTab;

    //EDITOR
    [SerializeField]
    AppScene _startTab;

    [SerializeField]
    GameObject _panelChars = null;

    [SerializeField]
    ButtonTab[] _arrayButtonTabs = null;

    [SerializeField]
    Image Image_LocationIcon = null;

    [SerializeField]
    Image Image_CharIcon = null;

    [SerializeField]
    NotificationItem _charsWandsSpellsNotification = null;

    /// <summary>
    /// Alert object shown on a coin or crystal shortage; it is hidden again by the fade coroutine
    /// or by switching tabs.
    /// </summary>
    [SerializeField]
    GameObject GO_NotEnoughCurrency = null;
    [SerializeField]
    Animator _animatorNotEnoughCurrency = null;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        Shop.OnLocationChanged += OnLocationChanged;
        Shop.OnCharChanged += OnCharChanged;
        Shop.OnCharChangedFromChest += OnCharChangedFromChest;
        Shop.OnProductPurchased += OnProductPurchased;
        Shop.OnNewItemsShown += OnNewItemsShown;
        Shop.OnProductPurchaseNotEnoughCoins += OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals += OnProductPurchaseNotEnoughCrystals;

        UpdateLocationIcon();
        UpdateCharIcon();
        UpdateNotifications();
    }

    void OnDestroy()
    {
        Shop.OnLocationChanged -= OnLocationChanged;
        Shop.OnCharChanged -= OnCharChanged;
        Shop.OnCharChangedFromChest -= OnCharChangedFromChest;
        Shop.OnProductPurchased -= OnProductPurchased;
        Shop.OnNewItemsShown -= OnNewItemsShown;
        Shop.OnProductPurchaseNotEnoughCoins -= OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals -= OnProductPurchaseNotEnoughCrystals;
    }

    void OnEnable()
    {
        // Counts may change while the bar is hidden, so the badge is refreshed on every enable.
        UpdateNotifications();
    }

    private void OnLocationChanged(DataLocation location)
    {
        UpdateLocationIcon();
    }

    private void OnCharChanged(DataChar character)
    {
        UpdateCharIcon();
    }
    private void OnCharChangedFromChest(DataChar character)
    {
        UpdateCharIcon();
    }

    void OnProductPurchased(DataProduct product)
    {
        if (product is DataChar)
        {
            UpdateCharIcon();
        }
    }

    private void OnProductPurchaseNotEnoughCoins()
    {
        // The object is activated before the FadeIn trigger is set; a repeated shortage while it
        // is visible only resets the trigger and the hide timer.
        if (!GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(true);
        }
        _animatorNotEnoughCurrency.SetTrigger("FadeIn");
        GO_NotEnoughCurrency.GetComponentInChildren<Text>().text = "NOT ENOUGH COINS!";
        // Restarts the hide timer; this also cancels a pending OpenTabDelayedCoroutine, since it
        // stops every coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(DisableNotEnoughAlertCoroutine());
        ManagerSounds.PlayEffect("fx_unavailable");
    }
    
    private void OnProductPurchaseNotEnoughCrystals()
    {
        if (!GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(true);
        }
        _animatorNotEnoughCurrency.SetTrigger("FadeIn");
        GO_NotEnoughCurrency.GetComponentInChildren<Text>().text = "NOT ENOUGH CRYSTALS!";
        StopAllCoroutines();
        StartCoroutine(DisableNotEnoughAlertCoroutine());
        ManagerSounds.PlayEffect("fx_unavailable");
    }

    void OnNewItemsShown()
    {
        UpdateNotifications();
    }

    /// <summary>
    /// Keeps the alert up for 1 s, then for the length of the fade-out state, before hiding it.
    /// </summary>
    IEnumerator DisableNotEnoughAlertCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        _animatorNotEnoughCurrency.SetTrigger("FadeOut");
        // The trigger takes effect at the animator's next update; then waits for the length of the
        // state it entered, and hides the object.
        yield return null;
        yield return new WaitForSeconds(_animatorNotEnoughCurrency.GetCurrentAnimatorStateInfo(0).length);
        GO_NotEnoughCurrency.SetActive(false);
    }
    
    /// <summary>
    /// Changes only the highlight, without doors, sound or scene change; selecting the current tab
    /// again does nothing.
    /// </summary>
    public void SelectTab(AppScene sceneID)
    {
        if (_currentSelectedButtonTab != null && sceneID == _currentSelectedButtonTab.sceneID) return;
        if(_currentSelectedButtonTab != null)
            _currentSelectedButtonTab.Passive();

        _currentSelectedButtonTab = GetButtonTab(sceneID);
        _currentSelectedButtonTab.Active();
    }

    void SelectButtonTab(ButtonTab buttonTab)
    {
        SelectButtonTab(buttonTab, false);
    }

    void SelectButtonTab(ButtonTab buttonTab, bool doorsOnTop)
    {
        // Clicking the already selected tab does nothing, so doors, sound and scene load are not
        // replayed.
        if (buttonTab == _currentSelectedButtonTab)
            return;
        if (buttonTab.sceneID == AppScene.HEROES)
            PanelDoorMenu.Instance.CloseOpen(true);
        else
            PanelDoorMenu.Instance.CloseOpen(false);

        if(_currentSelectedButtonTab != null)
            _currentSelectedButtonTab.Passive();
        _currentSelectedButtonTab = buttonTab;
        _currentSelectedButtonTab.Active();
        // The scene switch waits for the door menu's ClosingTime, read at this moment.
        OpenTabDelayed(PanelDoorMenu.Instance.ClosingTime);
        if (GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(false);
        }

        ManagerSounds.PlayEffect("fx_tabswitch");

        // Stops the last snapped location's sound, if one was snapped, and the spell sound, so
        // neither keeps playing across the switch.
        if (Shop.LastSnappedLocation != null)
        {
            ManagerSounds.StopSound("fx_loc_" + Shop.LastSnappedLocation.LocationID);
        }
        ManagerSounds.StopSound("fx_spell");
    }

    void OpenTabDelayed(float delay)
    {
        ButtonAds.Instance.Close(true);
        // Cancels an earlier pending switch so only the last clicked tab loads; this also ends any
        // alert-hide coroutine.
        StopAllCoroutines();
        StartCoroutine(OpenTabDelayedCoroutine(delay));
    }

    IEnumerator OpenTabDelayedCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Reads the selected tab when the delay ends, so a SelectTab call in between changes which
        // scene loads.
        PanelsManager.Instance.SetScene(_currentSelectedButtonTab.sceneID);
    }

    public void Trigger_ButtonClick_SelectTab(ButtonTab buttonTab)
    {
        SelectButtonTab(buttonTab);
    }

    public void Trigger_ButtonClick_NotEnoughCurrency()
    {
        SelectButtonTab(GetButtonTab(AppScene.BANK));
        ManagerSounds.PlayEffect("fx_unavailable");
    }

    /// <summary>
    /// Linear search returning the first tab for the scene, or null when none matches.
    /// </summary>
    ButtonTab GetButtonTab(AppScene appSceneID)
    {
        for (int i = 0; i < _arrayButtonTabs.Length; i++)
        {
            if (_arrayButtonTabs[i].sceneID == appSceneID)
                return _arrayButtonTabs[i];
        }

        return null;
    }

    int GetButtonTabIndex(AppScene appSceneID)
    {
        for (int i = 0; i < _arrayButtonTabs.Length; i++)
        {
            if (_arrayButtonTabs[i].sceneID == appSceneID)
                return i;
        }

        return -1;
    }

    void UpdateLocationIcon()
    {
        Image_LocationIcon.sprite = ManagerResources.Instance.GetSprite_Location(Shop.Location.LocationID);
    }

    void UpdateCharIcon()
    {
        Image_CharIcon.sprite = ManagerResources.Instance.GetSprite_Char(Shop.Character.CharID);
    }

    void UpdateNotifications()
    {
        // The badge shows the sum of new characters, wands and spells; NotificationItem hides it
        // when the sum is not positive.
        _charsWandsSpellsNotification.SetValue(ManagerGame.Instance.NewChars + ManagerGame.Instance.NewWands + ManagerGame.Instance.NewSpells);
    }
}
