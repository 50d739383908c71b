using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One icon of the in-game boost bar: shown while its boost runs, with the time left, or with the
/// permanent mark instead of a countdown once the boost is permanent.
/// </summary>
public class ItemBoost : MonoBehaviour {

	public Text Text_Time;
	public GameObject GO_Permanent;

	private bool _permanent;

	public void Active(){

		gameObject.SetActive (true);
	}

	public void Hide(){

		gameObject.SetActive (false);
	}

	public void SetPermanent(bool permanent){

		_permanent = permanent;

		GO_Permanent.SetActive (permanent);
		Text_Time.gameObject.SetActive (!permanent);
	}

	// A permanent boost keeps its mark, so the countdown is not drawn.
	public void SetTime(float time){

		if (_permanent) {
			return;
		}

		Text_Time.text = DataBoost.FormatedTime (time);
	}
}
