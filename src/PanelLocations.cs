/*
 * Drives the location panel's action buttons (play, defend, buy with coins or crystals) and its
 * left and right notifiers, reacting to static events from Shop and ScrollLocations. Dragging the
 * scroll past a horizontal threshold fades the button group out and hides the notifiers; the next
 * snap fades the group back in and picks which buttons to show from the selected location's state.
 * Enabling the panel, a location purchase or a player level change runs a short fade out then in
 * to rebuild the buttons. Notifiers are set at once when the location's task is passive, and again
 * by a coroutine two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelLocations : SceneBase
{
	[SerializeField]
	CanvasGroup
		GO_BuyButtons;
	[SerializeField]
	GameObject
		GO_Play;
	[SerializeField]
	GameObject
		GO_Defend;
	[SerializeField]
	GameObject
		GO_BuyWithCoins;
	[SerializeField]
	GameObject
		GO_BuyWithCrystals;
	[SerializeField]
	GameObject
		GO_BuyWithCrystalsOnly;
	[SerializeField]
	GameObject
		GO_NotifierLeft;
	[SerializeField]
	GameObject
		GO_NotifierRight;
	[SerializeField]
	Text
		Text_BuyWithCoinsPrice;
	[SerializeField]
	Text
		Text_BuyWithCrystalsPrice;
	[SerializeField]
	ScrollLocations
		_scrollLocations;

	/// <summary>
	/// Absolute delta.x beyond which a drag fades the buttons out; for example a delta of -160
	/// crosses it, 120 does not.
	/// </summary>
	float _buttonsStartFadingOutDistance = 150f;
	/// <summary>
	/// Makes the fade-out happen once per scroll, and lets OnItemSnapped fade back in only after a
	/// scroll that actually crossed the threshold or a notifier tap.
	/// </summary>
	bool _isFadingOutDistanceReached;

	//--------------------------------------
	// Start
	//--------------------------------------
	void Start()
	{
		// These subscriptions are made in Start and removed only in OnDestroy, so the handlers
		// keep running while the panel is disabled.
		Shop.OnLocationSelected += OnLocationSelected;
		Shop.OnProductPurchased += OnProductPurchased;

		ScrollLocations.OnScrollStarted += OnScrollStarted;
		ScrollLocations.OnScrollValueChanged += OnScrollValueChanged;
		ScrollLocations.OnItemSnapped += OnItemSnapped;

		// OnEnable runs before Start on first activation, so this repeats the notifier pass once
		// the event handlers above are attached.
		UpdateNotifiers();
	}

	//--------------------------------------
	// OnDestroy
	//--------------------------------------
	protected void OnDestroy()
	{
		Shop.OnLocationSelected -= OnLocationSelected;
		Shop.OnProductPurchased -= OnProductPurchased;

		ScrollLocations.OnScrollStarted -= OnScrollStarted;
		ScrollLocations.OnScrollValueChanged -= OnScrollValueChanged;
		ScrollLocations.OnItemSnapped -= OnItemSnapped;
	}

	//--------------------------------------
	// OnEnable
	//--------------------------------------
	void OnEnable()
	{
		// Level changes are handled only while the panel is enabled; OnDisable removes this
		// handler.
		Shop.OnPlayerLevelChanged += OnPlayerLevelChanged;
		// Re-selects the current location on opening; FadeInButtons and UpdateNotifiers read
		// SelectedLocation and fall back to Shop.Location when it is null.
		Shop.SelectLocation(Shop.Location);

		// Starting from alpha 0 means the fade-out half of FadeOutInButtons tweens 0 to 0, so the
		// visible effect is only the fade in.
		GO_BuyButtons.alpha = 0.0f;
		Shop.SetLocation(Shop.Location);
		// Hides all five buttons; FadeInButtons then turns on only those that fit the location.
		SetButtonsActiveState(false);
		UpdateNotifiers();
		FadeOutInButtons();
	}

	//--------------------------------------
	// OnDisable
	//--------------------------------------
	void OnDisable()
	{
		Shop.OnPlayerLevelChanged -= OnPlayerLevelChanged;
	}

	//--------------------------------------
	// OnLocationSelected
	//--------------------------------------
	void OnLocationSelected(DataLocation location)
	{
	}

	//--------------------------------------
	// OnProductPurchased
	//--------------------------------------
	void OnProductPurchased(DataProduct product)
	{
		// Only a location purchase changes which buttons apply, so other products leave the panel
		// alone.
		if (product is DataLocation)
		{
			FadeOutInButtons();
		}
	}

	//--------------------------------------
	// OnScrollStarted
	//--------------------------------------
	void OnScrollStarted()
	{
	}

	//--------------------------------------
	// OnScrollValueChanged
	//--------------------------------------
	void OnScrollValueChanged(Vector2 delta)
	{
		// The flag limits this to the first event past the threshold in a drag, so later events
		// during the same drag do nothing.
		if (Mathf.Abs(delta.x) > _buttonsStartFadingOutDistance && !_isFadingOutDistanceReached)
		{
			_isFadingOutDistanceReached = true;

			// Cancels a pending delayed notifier pass so it cannot show the notifiers again
			// mid-drag; stopping by name works because UpdateNotifiers starts it by name.
			StopCoroutine("UpdateNotifiersCoroutine");

			FadeOutButtons();
			GO_NotifierLeft.SetActive(false);
			GO_NotifierRight.SetActive(false);
		}
	}

	//--------------------------------------
	// OnItemSnapped
	//--------------------------------------
	void OnItemSnapped()
	{
		// Snaps after a scroll too short to fade the buttons out leave them as they are.
		if (_isFadingOutDistanceReached)
		{
			// Cleared so the next drag can cross the threshold again.
			_isFadingOutDistanceReached = false;

			FadeInButtons();
			UpdateNotifiers();
		}
	}

	//--------------------------------------
	// OnPlayerLevelChanged 
	//--------------------------------------
	void OnPlayerLevelChanged(int level)
	{
		FadeOutInButtons();
	}

	//--------------------------------------
	// SetButtonsActiveState
	//--------------------------------------
	void SetButtonsActiveState(bool state)
	{
		// Covers only the action buttons; the notifiers and the group's alpha and interactable
		// flag are set elsewhere.
		GO_Play.SetActive(state);
		GO_Defend.SetActive(state);
		GO_BuyWithCoins.SetActive(state);
		GO_BuyWithCrystals.SetActive(state);
		GO_BuyWithCrystalsOnly.SetActive(state);
	}

	//--------------------------------------
	// FadeOutInButtons
	//--------------------------------------
	void FadeOutInButtons()
	{
		// Overlapping calls each run their own coroutine; both fade methods stop the group's
		// running tween first, so the latest tween takes over the alpha.
		StartCoroutine(FadeOutInButtonsCoroutine());
	}

	//--------------------------------------
	// FadeOutInButtonsCoroutine 
	//--------------------------------------
	IEnumerator FadeOutInButtonsCoroutine()
	{
		FadeOutButtons();

		// The 0.2 s wait outlasts the 0.16 s fade out, so the group reaches alpha 0 before the
		// fade in begins.
		yield return new WaitForSeconds(0.2f);

		FadeInButtons();
	}

	//--------------------------------------
	// FadeOutButtons
	//--------------------------------------
	void FadeOutButtons()
	{
		// Input is blocked at once so a fading button cannot be pressed.
		GO_BuyButtons.interactable = false;
		// Stops any running fade on the group so two tweens do not write alpha at the same time.
		iTween.Stop(GO_BuyButtons.gameObject);

		// Starting from the current alpha lets an interrupted fade continue smoothly, e.g. from
		// 0.6 down to 0 over 0.16 s.
		float a = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash(
			"from", a,
			"to", 0f,
			"time", 0.16f,
			"easetype", iTween.EaseType.linear,
			"onupdate", (System.Action<float>)((float newValue) =>
			{
				GO_BuyButtons.alpha = newValue;
			}),
			"onComplete", (System.Action)(() =>
			{
			})));
	}

	//--------------------------------------
	// FadeInButtons
	//--------------------------------------
	void FadeInButtons()
	{
		// Input stays blocked until the tween's onComplete sets it back at full alpha.
		GO_BuyButtons.interactable = false;
		// Clears the previous button set before choosing the new one from the current location.
		SetButtonsActiveState(false);

		iTween.Stop(GO_BuyButtons.gameObject);

		float a = GO_BuyButtons.alpha;
		iTween.ValueTo(GO_BuyButtons.gameObject, iTween.Hash(
			"from", a,
			"to", 1f,
			"time", 0.1f,
			"easetype", iTween.EaseType.linear,
			"onupdate", (System.Action<float>)((float newValue) =>
			{
				GO_BuyButtons.alpha = newValue;
			}),
			"onComplete", (System.Action)(() =>
			{
				GO_BuyButtons.interactable = true;
			})));

		// SelectedLocation can be null, in which case the current location decides the buttons.
		DataLocation location = Shop.SelectedLocation == null ? Shop.Location : Shop.SelectedLocation;
		// For an opened location, Defend shows while its live task is IDLE or ACTIVE and Play in
		// every other state.
		if (location.ProductState == ProductStates.Opened)
		{
			DataTaskLive dataLiveTask = location.DataLiveTask;
			if (dataLiveTask.State == TaskState.IDLE || dataLiveTask.State == TaskState.ACTIVE)
			{
				GO_Defend.SetActive(true);
			}
			else
			{
				GO_Play.SetActive(true);
			}
		}
		else
		{
			// A locked location more than two levels above the player can only be bought with
			// crystals: level 7 against player level 4 gives 3, crystals only; against player
			// level 5 gives 2, coins or crystals.
			if (location.Level - Shop.Player.Level > 2)
			{
				// CrystalsOnly
				GO_BuyWithCrystalsOnly.SetActive(true);
				GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = "UNLOCK NOW " + location.PriceInCrystals;
			}
			else
			{
				// coins or crystals
				GO_BuyWithCoins.SetActive(true);
				GO_BuyWithCrystals.SetActive(true);
				GO_BuyWithCoins.GetComponentInChildren<Text>().text = location.PriceInCoins.ToString();
				GO_BuyWithCrystals.GetComponentInChildren<Text>().text = location.PriceInCrystals.ToString();
			}
		}
	}

	//--------------------------------------
	// UpdateNotifiers
	//--------------------------------------
	void UpdateNotifiers()
	{
		// Same null fallback as in FadeInButtons.
		DataLocation location = Shop.SelectedLocation == null ? Shop.Location : Shop.SelectedLocation;
		DataTaskLive dataLiveTask = location.DataLiveTask;

		// With a passive task the notifiers show at once; otherwise they are hidden until the
		// delayed pass below.
		if (dataLiveTask.State == TaskState.PASSIVE)
		{
			SetNotifiers();
		}
		else
		{
			GO_NotifierLeft.SetActive(false);
			GO_NotifierRight.SetActive(false);
		}

		// Stopping then starting by name restarts the two-second timer, so repeated calls give one
		// delayed pass two seconds after the last call.
		StopCoroutine("UpdateNotifiersCoroutine");
		StartCoroutine("UpdateNotifiersCoroutine");
	}

	//--------------------------------------
	// UpdateNotifiersCoroutine
	//--------------------------------------
	IEnumerator UpdateNotifiersCoroutine()
	{
		yield return new WaitForSeconds(2f);

		// Runs regardless of the task state, so notifiers hidden above reappear once the delay
		// ends.
		SetNotifiers();
	}

	//--------------------------------------
	// SetNotifiers
	//--------------------------------------
	void SetNotifiers()
	{
		// Each side shows when ScrollLocations reports locations with active tasks before or after
		// the current one.
		GO_NotifierLeft.SetActive(_scrollLocations.HasPrevLocationsActiveTasks() ? true : false);
		GO_NotifierRight.SetActive(_scrollLocations.HasNextLocationsActiveTasks() ? true : false);
	}

	//--------------------------------------
	// Trigger_ButtonClick_BuyWithCoins
	//--------------------------------------
	public void Trigger_ButtonClick_BuyWithCoins()
	{
		// The buttons are not rebuilt here; the panel refreshes only when OnProductPurchased
		// reports a location.
		Shop.BuyProductWithCoins(Shop.SelectedLocation);
		ManagerSounds.PlayEffect("fx_buttonclick", 0f, 0f, false);
	}

	//--------------------------------------
	// Trigger_ButtonClick_BuyWithCrystals
	//--------------------------------------
	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Shop.SelectedLocation);
		ManagerSounds.PlayEffect("fx_buttonclick", 0f, 0f, false);
	}

	//--------------------------------------
	// Trigger_ButtonClick_PlayOrDefend
	//--------------------------------------
	public void Trigger_ButtonClick_PlayOrDefend()
	{
		// Only an opened selected location becomes the current one; otherwise loading goes on with
		// the existing Shop.Location.
		if (Shop.SelectedLocation != null && Shop.SelectedLocation.ProductState == ProductStates.Opened)
		{
			Shop.SetLocation(Shop.SelectedLocation);
		}

		// Starts loading in both cases, after the optional location switch above.
		PanelDoorGlobal.Instance.CloseDoorsLoadGame();
		ManagerSounds.PlayEffect("fx_buttonclick", 0f, 0f, false);
	}

	//--------------------------------------
	// Trigger_ButtonClick_SnapToPrevLocationWithTasks
	//--------------------------------------
	public void Trigger_ButtonClick_SnapToPrevLocationWithTasks()
	{
		// Buttons fade out while the scroll snaps; OnItemSnapped fades them back in.
		_isFadingOutDistanceReached = true;
		FadeOutButtons();

		_scrollLocations.SnapToPrevLocationWithTasks();

		ManagerSounds.PlayEffect("fx_buttonclick", 0f, 0f, false);
	}

	//--------------------------------------
	// Trigger_ButtonClick_SnapToNextLocationWithTasks
	//--------------------------------------
	public void Trigger_ButtonClick_SnapToNextLocationWithTasks()
	{
		// Set without any drag so OnItemSnapped fades the buttons back in once the snap ends.
		_isFadingOutDistanceReached = true;
		FadeOutButtons();

		_scrollLocations.SnapToNextLocationWithTasks();

		ManagerSounds.PlayEffect("fx_buttonclick", 0f, 0f, false);
	}
}
