/*
 * Shows the score and pulses it on each update. The score can be hidden for a set time, and while
 * hidden its text still updates but the pulse is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour {

	public Text Text_Score;
	public GameObject GO_Content;

	private bool _isHiden;

	public void Activate(){

		Text_Score.text = "Score: " + 0.ToString ();
		Show ();

		_isHiden = false;
	}

	public void Show(){

		GO_Content.SetActive (true);
	}

	public void Hide(){

		GO_Content.SetActive (false);
	}

	/// <summary>
	/// An iTween with an empty update serves as the timer; its onComplete re-shows the content.
	/// Stopping both objects' tweens first keeps an earlier timer or pulse from finishing during
	/// the new hide.
	/// </summary>
	public void HideForTime(float time){

		_isHiden = true;
		GO_Content.SetActive (false);

		iTween.Stop (GO_Content);
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject,iTween.Hash("from",0.0f,"to",1.0f,"time",time,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
		}), "onComplete", new Action(() => {
			_isHiden = false;
			GO_Content.SetActive (true);
		})));

	}

	public void UpdateScore(int totalTowersPassed){

		Text_Score.text = "Score: " + totalTowersPassed.ToString();

		if (_isHiden) {
			return;
		}

		// Stopping the running pulse first keeps rapid updates from stacking scale tweens. The
		// pulse grows to 1.3 over 0.2s and returns to 1 over 0.2s.
		iTween.Stop (GO_Content);
		iTween.ValueTo(GO_Content,iTween.Hash("from",0.0f,"to",1.0f,"time",0.2f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
			float scale = 1.0f + 0.3f * newValue;
			GO_Content.transform.localScale = new Vector3 (scale, scale, scale);
		}), "onComplete", new Action(() => {
			iTween.ValueTo(GO_Content,iTween.Hash("from",1.0f,"to",0.0f,"time",0.2f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
				float scale = 1.0f + 0.3f * newValue;
				GO_Content.transform.localScale = new Vector3 (scale, scale, scale);
			}), "onComplete", new Action(() => {
			})));
		})));
	}
}
