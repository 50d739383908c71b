using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level number at one end of the level bar.
/// </summary>
public class ItemLevel : MonoBehaviour {

	public Text Text_Level;

	public void SetLevel(int level){

		Text_Level.text = level.ToString ();
	}

	// Animations: 1 pulses the number up to 1.3x and back in 0.3 s; other values do nothing.
	public void Animate(int anim){

		if (anim == 1) {

			iTween.Stop (gameObject);
			transform.localScale = Vector3.one;

			iTween.ValueTo(gameObject,iTween.Hash("from", 1.0f,"to",1.3f,"time",0.15f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
				transform.localScale = new Vector3 (newValue, newValue, 1);
			}), "onComplete", new Action(() => {
				iTween.ValueTo(gameObject,iTween.Hash("from", 1.3f,"to",1.0f,"time",0.15f,"easetype", "linear", "onupdate", new Action<float>((float newValue) => {
					transform.localScale = new Vector3 (newValue, newValue, 1);
				}), "onComplete", new Action(() => {
				})));
			})));
		}
	}
}
