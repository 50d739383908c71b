#if UNITY_EDITOR
    #define LOG_ON
    #define ERROR_ON
#elif TEST_BUILD
    #define LOG_ON
    #define ERROR_ON
#endif

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelsManager : MonoBehaviour {

	public static PanelsManager Instance {
		get;
		private set;
	}

    public SceneBase currentScene;
    public List<SceneBase> arrayScenes;
    [SerializeField]
    private GameObject panelSplash;
    [SerializeField]
    private GameObject panelUpper;
    [SerializeField]
    private GameObject panelTabs;
    [SerializeField]
    private GameObject GO_ItemBackShadow;
    [SerializeField]
    private GameObject GO_SpecialOffer;
    [SerializeField]
    private GameObject GO_SuggestIdea;
    [SerializeField]
    private PanelPermanentBoost panelPermanentBoost;
    [SerializeField]
    private PanelSpecialOffer panelSpecialOffer;
    [SerializeField]
    private PanelSuggestIdea panelSuggestIdea;
    [SerializeField]
    private PopUpNewGame popUpNewGame;

    private DataInAppAction _inAppAction;

	private void Awake() {
		Instance = this;
	}

	void Start() {
        ManagerAds.Instance.HideBanner();
        ButtonAds.Instance.SetPlaceY(false);
		if (ManagerGame.gameStage == 0) {
            PlayerPrefs.SetInt("IsMenuLoadedForFirstTime", 0);
			panelSplash.SetActive(true);

            if (PlayerPrefs.GetInt("NewGamePopUpShown") <= 1)
            {
                StartCoroutine(DelayNewGamePopUp());
            }
        }
		else {
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
            else
            {
                ManagerSounds.PlayBackground("music");
            }
            _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
			if(_inAppAction != null) {
				GO_SpecialOffer.SetActive(true);
			}
            SetScene(AppScene.HEROES);
        }
	}

    private IEnumerator DelayNewGamePopUp()
    {
        yield return new WaitForSeconds(2f);
        popUpNewGame.gameObject.SetActive(true);
    }

    private void OnDestroy() {
    }

    public void SetScene(AppScene scene) {
        if (ManagerApp.currentSceneID == scene)
        {
            return;
        }
        ManagerApp.currentSceneID = scene;
        // Hide current scene if set.
        if (currentScene != null)
        {
            currentScene.Hide();
        }
        // Find scene with ID.
        currentScene = this.GetSceneByID(ManagerApp.currentSceneID);
        // Show current panel.
        if (currentScene != null)
        {
            currentScene.Activate();
        }
		if (ManagerApp.currentSceneID == AppScene.BANK && GO_SpecialOffer.activeSelf) {
			GO_SpecialOffer.SetActive(false);
		}
		else if (ManagerApp.currentSceneID != AppScene.BANK && _inAppAction != null && !GO_SpecialOffer.activeSelf) {
			GO_SpecialOffer.SetActive(true);	
		}
        GO_ItemBackShadow.SetActive(false);

        if (ManagerApp.currentSceneID == AppScene.QUIZ)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(false);
			panelTabs.SetActive(false);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.LOCATIONS)
        {
            CanvasLayer.SetLayer(10);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            ButtonAds.Instance.Activate(3, true);
            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && 0.0f < itemAudioSource.volume)
            {
                itemAudioSource.ChangeVolume(0.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.HEROES)
        {
            CanvasLayer.SetLayer(20);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate(3, true);
            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.WANDS)
        {
            CanvasLayer.SetLayer(30);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate(3, true);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.SPELLS)
        {
            CanvasLayer.SetLayer(50);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate(3, true);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.CHESTS)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
			ButtonAds.Instance.Activate(3, true);
            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.BOOSTS)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
			ButtonAds.Instance.Activate(3, true);
			PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);
			ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
		else if (ManagerApp.currentSceneID == AppScene.BANK)
		{
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
			panelTabs.SetActive(true);
            ButtonAds.Instance.Activate(3, true);
            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);
            ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
            if (itemAudioSource != null && itemAudioSource.volume < 1.0f)
            {
                itemAudioSource.ChangeVolume(1.0f, 0.1f);
            }
        }
    }

    public void OpenLastChest()
    {
		if(GO_SpecialOffer.activeSelf) {
			GO_SpecialOffer.SetActive(false);
		}
        GO_ItemBackShadow.SetActive(false);
        PanelDoorMenu.Instance.CloseOpen(false);
        StartCoroutine(OnChestPurchasedCoroutine());
    }

    public void BackToScreens()
    {
        if (ManagerApp.currentSceneID == AppScene.HEROES)
        {
            GO_ItemBackShadow.SetActive(true);
        }
        else if (ManagerApp.currentSceneID == AppScene.WANDS)
        {
            GO_ItemBackShadow.SetActive(true);
        }
        else if (ManagerApp.currentSceneID == AppScene.SPELLS)
        {
            GO_ItemBackShadow.SetActive(true);
        }
    }

	private IEnumerator OnChestPurchasedCoroutine() 
	{
        yield return new WaitForSeconds(PanelDoorMenu.Instance.ClosingTime);
        ManagerApp.prevSceneID = ManagerApp.currentSceneID;
        ManagerApp.currentSceneID = AppScene.NONE;
        CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
		HideAllScenes();
	}
	
	public void OnChestPriceReceived()
	{
        OpenLastScene();
    }

    IEnumerator OnChestPriceReceivedCoroutine()
    {
        yield return new WaitForSeconds(PanelDoorMenu.Instance.ClosingTime);
    }

    IEnumerator OpenPanelDelayedCoroutine(AppScene sceneID)
    {
        yield return new WaitForSeconds(PanelDoorMenu.Instance.ClosingTime);
        this.SetScene(sceneID);
    }

    public void OpenCharsPanelFromWandsPanel()
    {
        PanelDoorMenu.Instance.CloseOpen(true);
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.HEROES));
    }

    public void OpenCharsPanelFromSpellsPanel()
    {
        PanelDoorMenu.Instance.CloseOpen(true);
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.HEROES));
    }

    public void OpenLastScene()
    {
        if (ManagerApp.prevSceneID == AppScene.HEROES)
        {
            PanelDoorMenu.Instance.CloseOpen(true);
        }
        else
        {
            PanelDoorMenu.Instance.CloseOpen(false);
        }
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(ManagerApp.prevSceneID));
    }

    public void OpenWandsFromChars()
    {
        PanelDoorMenu.Instance.CloseOpen(true);
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.WANDS));
    }

    public void OpenSpellsFromChars()
    {
        PanelDoorMenu.Instance.CloseOpen(true);
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.SPELLS));
    }

    public void OpenQuizPanel()
    {
    	this.SetScene(AppScene.QUIZ);
    }

    public void OpenMenuPanels()
    {
        PanelDoorMenu.Instance.Close(true, 60);
        StartCoroutine(OpenMenuPanelsCoroutine());
    }

    private IEnumerator OpenMenuPanelsCoroutine()
    {
        yield return new WaitForSeconds(PanelDoorMenu.Instance.ClosingTime);
        _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
        if (_inAppAction != null)
        {
            GO_SpecialOffer.SetActive(true);
        }
        SetScene(AppScene.HEROES);
        PanelDoorMenu.Instance.Open(true, false, true);
    }

    public void Trigger_ButtonClick_OpenSpecialOfferPanel() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
        }
        else {
            panelSpecialOffer.gameObject.SetActive(true);
            GO_SpecialOffer.GetComponentInChildren<NotificationItem>(true).SetValue(0);
        }
    }

    public void Trigger_ButtonClick_SuggestIdea()
    {
        panelSuggestIdea.gameObject.SetActive(true);
    }

    public SceneBase GetSceneByID(AppScene sceneID) {
        for (int i = 0; i < this.arrayScenes.Count; i++) {
            if (this.arrayScenes[i].sceneID == sceneID) {
                return this.arrayScenes[i];
            }
        }
        return null;
    }

    // TRANSITIONS

    public void HideAllScenes()
    {
        for (int i = 0; i < arrayScenes.Count; i++)
        {
            arrayScenes[i].Hide();
        }
        panelUpper.SetActive(false);
		panelTabs.SetActive(false);
    }
}
