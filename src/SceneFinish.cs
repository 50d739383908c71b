/*
 * Game-over screen. Activate shows the score, best score, revive price and task progress, places
 * the shadow for the current location, and may open the level-up panel. The button handlers
 * replay, revive, go home or open boosts. Replay and revive are reported through a string callback
 * stored by SetCallback. Hide plays the animator's hide, and Trigger_Animation_Hide deactivates
 * the content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneFinish : MonoBehaviour {

	[SerializeField]
	public GameObject prefabPanelNewItemsInGame;
	[SerializeField]
	public GameObject prefabPanelNotEnoughCoinsInGame;

	[SerializeField]
	public CanvasGroup canvasGroup;
	[SerializeField]
	public Animator animatorFinish;
	[SerializeField]
	public ButtonRevive Button_Revive;
	[SerializeField]
	public GameObject GO_FinishBack;
	[SerializeField]
	public RectTransform Image_Shadow;
	[SerializeField]
	public Text Text_Score;
	[SerializeField]
	public Text Text_BestScore;
	[SerializeField]
	public Text Text_ReviveCoins;

	[SerializeField]
	public PanelTask Panel_Task;

	[SerializeField]
	public GameObject GO_Content;

	private GameObject _panelNewItemsInGame;
	private GameObject _panelNotEnoughCoinsInGame;

	private Action<string> _callBackAction;


	void Awake () {
		GO_Content.SetActive (false);
	}

	/// <summary>
	/// dictionary must hold a boxed int under CurrentScore; with the default null, the lookup
	/// throws.
	/// </summary>
	public void Activate(Dictionary<string, object> dictionary=null){
		GO_Content.SetActive (true);

		GO_FinishBack.SetActive (true);
		canvasGroup.alpha = 1f;

		PanelChestsButton.Instance.ToFinish ();

		string currentLocation;
		if (GameParams.Instance.usingParams) {
			currentLocation = GameParams.Instance.locationID;
		} else {
			currentLocation = ManagerGame.Instance.CurrentLocation.LocationID;
		}
		// Setting offsetMin and offsetMax to the same value moves the shadow down by that many
		// units without resizing it. Sea hides the shadow, and any other location uses no shift.
		if (currentLocation=="Evil"){
			Image_Shadow.gameObject.SetActive(true);
			Image_Shadow.offsetMin = new Vector2(0f,-2f);
			Image_Shadow.offsetMax = new Vector2(0f,-2f);
		} else if (currentLocation=="School") {
			Image_Shadow.gameObject.SetActive(true);
			Image_Shadow.offsetMin = new Vector2(0f,-57f);
			Image_Shadow.offsetMax = new Vector2(0f,-57f);
		} else if (currentLocation == "Station") {
			Image_Shadow.gameObject.SetActive(true);
			Image_Shadow.offsetMin = new Vector2(0f,-60f);
			Image_Shadow.offsetMax = new Vector2(0f,-60f);
		} else if (currentLocation == "Sea") {
			Image_Shadow.gameObject.SetActive(false);
		} else {
			Image_Shadow.gameObject.SetActive(true);
			Image_Shadow.offsetMin = new Vector2(0f,0f);
			Image_Shadow.offsetMax = new Vector2(0f,0f);
		}

		int _score = (int)dictionary["CurrentScore"];
		Text_Score.text = _score.ToString ();
		Text_BestScore.text = "Best:" + ManagerGame.Instance.Player.BestScore.ToString ();

		Text_ReviveCoins.text = "REVIVE FOR  " + ManagerGame.Instance.ReviveCoins.ToString ();

		Panel_Task.SetData (ManagerGame.Instance.CurrentLocation.DataLiveTask);

		// This is the same condition UpdateContent uses to hide the panel, so only visible tasks
		// fade in and start the rocking mark.
		if (ManagerGame.Instance.CurrentLocation.DataLiveTask.State!=TaskState.NONE && ManagerGame.Instance.CurrentLocation.DataLiveTask.State!=TaskState.PASSIVE) {
			Panel_Task.Animate (2);

		}
		animatorFinish.SetTrigger ("Show");
		Button_Revive.Show ();


		// The flag is cleared so the level-up panel opens only once per level-up.
		if (SceneGame.Instance.levelUpped) {
			OpenNewLevelStaff ();
			SceneGame.Instance.levelUpped = false;
		}

		if (ButtonAds.Instance != null) {
			ButtonAds.Instance.Activate (1f, true);
		}


	}

	public void Show(){

		// Stops tweens on GO_Content and the fade that runs on canvasGroup's object.
		iTween.Stop (GO_Content.gameObject);
		iTween.Stop (this.canvasGroup.gameObject);

		iTween.ValueTo (this.canvasGroup.gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) => {
			this.canvasGroup.alpha = newValue;
		}), "onComplete", (System.Action)(() => {
		})));

	}

	public void JustHide(){
		iTween.Stop (GO_Content.gameObject);
		iTween.Stop (this.canvasGroup.gameObject);

		// Only the alpha fades; GO_Content stays active and interactivity is unchanged.
		iTween.ValueTo (this.canvasGroup.gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) => {
			this.canvasGroup.alpha = newValue;
		}), "onComplete", (System.Action)(() => {
		})));
	}

	/// <summary>
	/// Input is blocked for the 0.4 s delay. The panel is created on first use and reused after
	/// that.
	/// </summary>
	public void OpenNewLevelStaff(){
		canvasGroup.interactable = false;
		ManagerTime.Instance.Delay (0.4f, ()=>{
			if (_panelNewItemsInGame == null) {
				_panelNewItemsInGame = Instantiate (prefabPanelNewItemsInGame, this.transform);
			}
			_panelNewItemsInGame.SetActive (true);
			canvasGroup.interactable = true;
		});
	}

	public void OpenNotEnoughtCoins(){
		if (_panelNotEnoughCoinsInGame == null) {
			_panelNotEnoughCoinsInGame = Instantiate (prefabPanelNotEnoughCoinsInGame, this.transform);
		}
		_panelNotEnoughCoinsInGame.SetActive (true);
	}
	public void Hide(){
		GO_FinishBack.SetActive (false);
		animatorFinish.SetTrigger ("Hide");
		Button_Revive.Hide ();
	}
	/// <summary>
	/// Hide leaves GO_Content active; this method is what deactivates it.
	/// </summary>
	public void Trigger_Animation_Hide(){
		GO_Content.SetActive (false);
	}
	/// <summary>
	/// Because this is an iterator, its body runs only when enumerated, for example through
	/// StartCoroutine; calling it on its own stores nothing. The callback must be set before Replay
	/// or Revive, which invoke it with "Replay" or "Continue".
	/// </summary>
	public IEnumerator SetCallback(Action<string> callBackAction){
		_callBackAction = callBackAction;
		yield return null;
	}





	public void Trigger_ButtonClick_Boost(){
		ButtonAds.Instance.Close (false);
		SceneGame.Instance.CreatePanelBoosts ();
	}

	public void Trigger_ButtonClick_Home(){
		GameMusic.Instance.StopMusic ();
		Hide ();
		PanelDoorGlobal.Instance.CloseDoorsLoadMenu ();
	}
	public void Trigger_ButtonClick_Replay(){
		Hide ();
		_callBackAction ("Replay");
	}
	public void Trigger_ButtonClick_Revive(){
		// CAN_BUY revives, CAN_EXCHANGE opens the exchange panel with the first two values from
		// WantExchange, and NO_MONEY opens the coin notice; any other state does nothing.
		BuyState _state = ManagerGame.Instance.TryToBuyByCoins (ManagerGame.Instance.ReviveCoins);
		if (_state == BuyState.CAN_BUY) {
			Revive ();
		} else if (_state == BuyState.CAN_EXCHANGE){
			int[] _res = ManagerGame.Instance.WantExchange(ManagerGame.Instance.ReviveCoins);
			CanvasPanels.Instance.Panel_BuyMissingCoins.OpenRevive(_res[0],_res[1]);
		} else if (_state == BuyState.NO_MONEY){
			OpenNotEnoughtCoins ();
		}

	}
	public void Revive(){
		ManagerSounds.PlayEffect ("fx_revive", 0f, 0f, false);
		_callBackAction ("Continue");
	}
		
	/// <summary>
	/// This handler only logs an analytics event.
	/// </summary>
	public void Trigger_ButtonClick_Share(){
		ManagerAnalytics.Analytics_NewDesignEvent("ShareTrying");
	}
}
