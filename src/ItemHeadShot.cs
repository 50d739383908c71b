using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The head-shot streak label: each head hit pops it up with the streak count, and it fades out
/// after showTime unless the next head hit comes first.
/// </summary>
public class ItemHeadShot : MonoBehaviour {

	public Text Text_HeadShot;
	public CanvasGroup canvasGroup;
	public float showTime = 1f;

	public void Activate(int headShots){

		Text_HeadShot.text = (headShots <= 1) ? "HEADSHOT!" : "HEADSHOT x" + headShots;

		iTween.Stop (gameObject);
		gameObject.SetActive (true);
		canvasGroup.alpha = 1f;
		transform.localScale = Vector3.zero;

		// Pops from 0 to full size in 0.2 s, then fades out over 0.2 s after showTime.
		iTween.ValueTo(gameObject,iTween.Hash("from", 0.0f,"to",1.0f,"time",0.2f,"easetype", iTween.EaseType.easeOutBack, "onupdate", new Action<float>((float newValue) => {
			transform.localScale = new Vector3 (newValue, newValue, 1);
		}), "onComplete", new Action(() => {
			iTween.ValueTo(gameObject,iTween.Hash("from", 1.0f,"to",0.0f,"time",0.2f,"delay",showTime,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
				canvasGroup.alpha = newValue;
			}), "onComplete", new Action(() => {
				Hide ();
			})));
		})));
	}

	public void Hide(){

		iTween.Stop (gameObject);
		gameObject.SetActive (false);
	}
}
