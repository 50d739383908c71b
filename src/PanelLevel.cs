/*
 * Draws a level progress line that runs from the current level label to the next one, with chest
 * icons and a player marker. SetData or LevelUp rebuild the chests from a DataLevel. The other
 * methods then move the marker, update chest transparency and play the kill, chest and state
 * animations through iTween. Most of these tweens run on the panel's own GameObject, so
 * SetToFinishState's iTween.Stop cancels any that are still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PanelLevel : MonoBehaviour {

	/////////////////////////////////////////////////////////////////////////////
	///	Declarations Variables.

	#region DECLARATIONS_VARIABLES
	public GameObject prefabChest;		// Chest prefab.
	public GameObject GO_Content;
	public GameObject GO_ContainerChests;

	public DataLevel dataLevel;
	public ItemLevel ItemLevelFrom;
	public ItemLevel ItemLevelTo;
	public GameObject ItemLine;
	public Image LineProgress;
	public Image LineBack;
	public RectTransform PlayerPoint;
	public GameObject PlayerCurrent;
	public GameObject PlayerKilled;

	private float _sidesOffsetX = 5;
	/// <summary>
	/// Length of the line in local UI units. A chest sits at (_lineWidth / tower count) *
	/// TowerIndex; for example, with 10 towers, tower 4 is at x = 340.
	/// </summary>
	private float _lineWidth = 850;

	/// <summary>
	/// The two lists run in parallel: index i holds a chest and the tower index it belongs to.
	/// CheckTower finds chests through this pairing.
	/// </summary>
	private List<ItemChestOnLine> _arrayChests;
	private List<int> _arrayChestsTowers;
	#endregion


	/////////////////////////////////////////////////////////////////////////////
	///	Methods.

	#region METHODS
	// Initialize the script.
	void Awake(){

		// The content starts transparent at the origin. It stays hidden until SetToGameState or
		// SetToFinishState fades it in.
		CanvasGroup canvasGroup = GO_Content.GetComponent<CanvasGroup> ();
		canvasGroup.alpha = 0;
		GO_Content.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);
	}

	public void SetData(DataLevel dataLevel){

		this.dataLevel = dataLevel;

		gameObject.SetActive (true);

		ItemLevelFrom.SetLevel(dataLevel.Level);
		ItemLevelTo.SetLevel(dataLevel.Level + 1);

		// Old chest objects are destroyed before the lists are replaced. Otherwise they would stay
		// under the container with no references left.
		RemoveChests();

		_arrayChests = new  List<ItemChestOnLine> ();
		_arrayChestsTowers = new List<int> ();

		DataTower dataTower; 
		Chests chestID;
		float distanceBetweenTowers = _lineWidth / dataLevel.ArrayTowers.Count;

		for (int i = 0; i < dataLevel.ArrayTowers.Count; i++) {

			dataTower = dataLevel.ArrayTowers[i];

			if (dataTower.HasChest) {
				
				chestID = dataTower.ChestID;

				GameObject chest = Instantiate (prefabChest, GO_ContainerChests.transform);
				chest.transform.localPosition = new Vector3 (distanceBetweenTowers * dataTower.TowerIndex, 0, 0);

				ItemChestOnLine itemChestOnLine = chest.GetComponent<ItemChestOnLine> ();
				// A chest that has already been taken is drawn at 0.65 alpha; any other chest is
				// fully opaque.
				if (dataTower.ChestTaken) {
					itemChestOnLine.canvasGroup.alpha = 0.65f;
				} else {
					itemChestOnLine.canvasGroup.alpha = 1.0f;
				}
				_arrayChests.Add (itemChestOnLine);
				_arrayChestsTowers.Add (dataTower.TowerIndex);
			}
		}

		// Snaps the marker to the start of the line with no tween.
		UpdatePlayerPlace (0,0);
		UpdateChests ();
	}

	/// <summary>
	/// Rebuilds the chests in the same way as SetData but does not activate the panel. It slides
	/// the marker back to the start over 0.2s, animates the level labels and tints the progress
	/// line. A 0.7s tween with an empty update acts only as a timer that resets the line to white.
	/// </summary>
	public void LevelUp(DataLevel dataLevel){

		this.dataLevel = dataLevel;

		ItemLevelFrom.SetLevel(dataLevel.Level);
		ItemLevelTo.SetLevel(dataLevel.Level + 1);

		RemoveChests ();
		_arrayChests = new  List<ItemChestOnLine> ();
		_arrayChestsTowers = new List<int> ();

		DataTower dataTower; 
		Chests chestID;
		float distanceBetweenTowers = _lineWidth / dataLevel.ArrayTowers.Count;

		for (int i = 0; i < dataLevel.ArrayTowers.Count; i++) {

			dataTower = dataLevel.ArrayTowers[i];

			if (dataTower.HasChest) {

				chestID = dataTower.ChestID;

				GameObject chest = Instantiate (prefabChest, GO_ContainerChests.transform);
				chest.transform.localPosition = new Vector3 (distanceBetweenTowers * dataTower.TowerIndex, 0, 0);

				ItemChestOnLine itemChestOnLine = chest.GetComponent<ItemChestOnLine> ();
				if (dataTower.ChestTaken) {
					itemChestOnLine.canvasGroup.alpha = 0.65f;
				} else {
					itemChestOnLine.canvasGroup.alpha = 1.0f;
				}
				_arrayChests.Add (itemChestOnLine);
				_arrayChestsTowers.Add (dataTower.TowerIndex);
			}
		}

		PlayerCurrent.SetActive (true);
		UpdatePlayerPlace (0, 0.2f);
		UpdateChests ();

		PlayerKilled.SetActive (false);
		Animate (1);

		LineProgress.color = new Color (1.0f, 0.68235294117647058823529411764706f, 0, 1.0f);
		iTween.ValueTo(gameObject,iTween.Hash("from", 0.0f,"to",1.0f,"time",0.7f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
		}), "onComplete", new Action(() => {
			LineProgress.color = Color.white;
		})));
	}

	// Show/hide the panel.
	public void Show(){

		gameObject.SetActive (true);
	}

	public void Hide(){

		gameObject.SetActive (false);
	}

	// Animations.
	public void Animate(int anim){

		// Values other than 1, 2 and 3 do nothing.
		if (anim == 1) {		// Animate Level from.

			ItemLevelFrom.Animate (1);
			ItemLevelTo.Animate (1);

		} else if (anim == 2) {		// Animate the killed player.

			PlayerCurrent.SetActive (true);
			PlayerKilled.SetActive (false);
			PlayerPoint.transform.localScale = new Vector3 (1, 1, 1);
			// Scales the marker from 1 to 1.8 in 0.1s, then swaps to the killed icon tinted red.
			// After a 0.5s delay it shrinks back to 1 over 0.15s and restores white.
			iTween.ValueTo(gameObject,iTween.Hash("from", 1.0f,"to",1.8f,"time",0.1f,"easetype", "easeInBounce", "onupdate", new Action<float>((float newValue) => {
				PlayerPoint.transform.localScale = new Vector3 (newValue, newValue, newValue);
			}), "onComplete", new Action(() => {
				PlayerCurrent.SetActive (false);
				PlayerKilled.SetActive (true);
				SetColor (new Color (1, 0, 0));
				PlayerPoint.transform.localScale = new Vector3 (1.8f, 1.8f, 1.8f);
				iTween.ValueTo(gameObject,iTween.Hash("from", 1.8f,"to",1.0f,"time",0.15f,"delay",0.5f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
					PlayerPoint.transform.localScale = new Vector3 (newValue, newValue, newValue);
				}), "onComplete", new Action(() => {
					SetColor (new Color (1, 1, 1));
				})));
			})));

		} else if (anim == 3) {		// Set to Game state.
			SetToGameState (true);
		}
	}

	// Update the chests place.
	public void UpdateChests(){

		int indexChest = -1;

		// Walks the towers in the same order used to build the chests and counts only towers that
		// have chests, so the n-th chest tower maps to _arrayChests[n]. This holds only while
		// dataLevel is the one the chests were built from.
		foreach (DataTower dataTower in dataLevel.ArrayTowers){

			if (dataTower.HasChest) {
				indexChest++;

				Chests chestID = dataTower.ChestID;

				ItemChestOnLine itemChestOnLine = _arrayChests [indexChest];

				if (dataTower.ChestTaken) {
					itemChestOnLine.canvasGroup.alpha = 0.65f;
				} else {
					itemChestOnLine.canvasGroup.alpha = 1.0f;
				}
			}
		}
	}

	// Pass the tower.
	public void CheckTower(int towerIndex){

		// Only the first chest that matches towerIndex is animated, because of the break.
		for (int i = 0; i < _arrayChestsTowers.Count; i++) {
			if (_arrayChestsTowers[i] == towerIndex) {

				ItemChestOnLine itemChestOnLine = _arrayChests [i];
				itemChestOnLine.canvasGroup.alpha = 1;

				iTween.ValueTo(itemChestOnLine.gameObject,iTween.Hash("from", ManagerParams.ChestScaleOnLevelLine,"to",ManagerParams.ChestScaleOnLevelLine * 2,"time",0.2f,"easetype", "easeInBounce", "onupdate", new Action<float>((float newValue) => {
					itemChestOnLine.gameObject.transform.localScale = new Vector3 (newValue, newValue, newValue);
				}), "onComplete", new Action(() => {
					// This fade runs on the panel rather than on the chest. newValue goes from 1
					// to 0.4 and sets alpha directly. (v - 0.4) / 0.6 maps it back to 1..0, so the
					// scale shrinks from 2S to S. For example, v = 0.7 gives alpha 0.7 and scale
					// 1.5S.
					iTween.ValueTo(gameObject,iTween.Hash("from", 1.0f,"to",0.4f,"time",0.15f,"delay",0.5f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
						float value = newValue;
						itemChestOnLine.canvasGroup.alpha = value;
						value -= 0.4f;
						value /= 0.6f;
						value = ManagerParams.ChestScaleOnLevelLine + ManagerParams.ChestScaleOnLevelLine * value;
						itemChestOnLine.gameObject.transform.localScale = new Vector3 (value, value, value);
					}), "onComplete", new Action(() => {
						SetColor (new Color (1, 1, 1));
					})));
				})));

				break;
			}
		}
	}

	// Remove all chests.
	public void RemoveChests(){

		// The null check lets this run before any chests exist. The list is then nulled so a later
		// call does not try to destroy the same objects again.
		if (_arrayChests != null) {
			for (int i = 0; i < _arrayChests.Count; i++) {
				Destroy (_arrayChests[i].gameObject);
			}
		}
		_arrayChests = null;
	}

	// Set the game state.
	public void SetToGameState(bool anim){

		PlayerCurrent.SetActive (true);
		PlayerKilled.SetActive (false);

		CanvasGroup canvasGroup = GO_Content.GetComponent<CanvasGroup> ();
		canvasGroup.alpha = 0;
		// With anim, the content fades in over 0.2s after a 0.3s delay. Without it, the content
		// becomes fully visible at once.
		if (anim) {
			
			GO_Content.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);

			iTween.ValueTo(gameObject,iTween.Hash("from", 0.0f,"to",1.0f,"time",0.2f,"delay",0.3f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
				canvasGroup.alpha = newValue;
			}), "onComplete", new Action(() => {
			})));
		} else {
			canvasGroup.alpha = 1;
			GO_Content.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		}
	}

	// Finish Level.
	public void SetToFinishState(){

		PlayerCurrent.SetActive (false);
		PlayerKilled.SetActive (true);

		CanvasGroup canvasGroup = GO_Content.GetComponent<CanvasGroup> ();

		RectTransform rectTransform = GO_Content.GetComponent<RectTransform>();
		rectTransform.anchoredPosition = new Vector2 (0, 0);

		// Stopping the panel's tweens first keeps marker, line and chest tweens still in progress
		// from writing over the finish layout.
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject,iTween.Hash("from", 1.0f,"to",0.0f,"time",0.2f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
			canvasGroup.alpha = newValue;
		}), "onComplete", new Action(() => {
			// After the fade-out, waits 0.3s, then fades in while sliding the content up from y =
			// 0 to y = 333.
			iTween.ValueTo(gameObject,iTween.Hash("from", 0.0f,"to",1.0f,"time",0.2f,"easetype", "linear","delay",0.3f, "onupdate", new Action<float>((float newValue) => {
				canvasGroup.alpha = newValue;
				rectTransform.anchoredPosition = new Vector2 (0, 333 * newValue);
			}), "onComplete", new Action(() => {
			})));
		})));
	}

	// Update the player place.
	public void UpdatePlayerPlace(int currentTowerIndex, float time = 0.0f){

		// The fraction of the line the player has covered. For example, tower 3 of 12 gives 0.25,
		// which puts the marker at x = 212.5.
		float percent = (float)currentTowerIndex / dataLevel.ArrayTowers.Count;

		if (time != 0) {
			currentTowerIndex--;
			if (currentTowerIndex < 0) {
				currentTowerIndex = 0;
			}

			// The tween starts from the marker's current position as a fraction of the line, so it
			// continues from where the marker actually is.
			float perc = PlayerPoint.anchoredPosition.x / _lineWidth;
			iTween.ValueTo (gameObject,iTween.Hash("from",perc,"to",percent,"time",time,"delay",0.3f,"easetype", "linear" ,"onupdate", new Action<float>((float newValue) => {
				SetToLine(newValue);
			}), "onComplete", new Action(() => {
			})));

		} else {
			SetToLine(percent);
		}
	}

	private void SetToLine(float value){

		// Marker position and fill amount come from the same value, so they stay in step.
		PlayerPoint.anchoredPosition = new Vector2 (_lineWidth * value, 0);
		LineProgress.fillAmount = value;
	}

	public void SetColor(Color color){

		// Keeps each icon's alpha and only replaces RGB.
		float alpha = PlayerKilled.GetComponent<Image>().color.a;
		PlayerKilled.GetComponent<Image> ().color = new Color (color.r, color.g, color.b, alpha);

		alpha = PlayerCurrent.GetComponent<Image>().color.a;
		PlayerCurrent.GetComponent<Image> ().color = new Color (color.r, color.g, color.b, alpha);
	}
	#endregion
}
