/*
 * Revive button that pops its container in with a bounce and shrinks it out, keeping the button
 * non-interactive until the pop finishes. A container scale x of 0 marks the hidden state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonRevive : MonoBehaviour {

	public GameObject GO_Container;

	void Awake () {
		GO_Container.transform.localScale = Vector3.zero;
		this.gameObject.SetActive (false);
	}

	public void Show(){
		this.gameObject.SetActive (true);
		GO_Container.transform.DOKill();
		// From the collapsed state it waits 1.2 s, then scales up over 0.4 s; otherwise it snaps
		// to full size at once.
		if (GO_Container.transform.localScale.x == 0) {
			GO_Container.transform.localScale = Vector3.zero;
			Sequence _mainSequence = DOTween.Sequence();
			_mainSequence.Insert (1.2f, 
					GO_Container.transform.DOScale (1f, 0.4f)
					.SetEase ((Ease.OutBounce))
					.OnComplete(
						delegate() {
							this.GetComponent<Button>().interactable=true;
						}
				)
			);
		} else {
			this.GetComponent<Button>().interactable=true;
			GO_Container.transform.localScale = Vector3.one;
		}
	}

	public void Hide(){
		this.GetComponent<Button> ().interactable = false;	
		// Clicks are blocked at once, and the object deactivates when the 0.2 s shrink ends.
		if (GO_Container.transform.localScale.x!=0) {
			GO_Container.transform.DOKill ();
			GO_Container.transform.DOScale (0f, 0.2f)
						.SetEase ((Ease.Linear))
						.OnComplete (
							delegate() {
								this.gameObject.SetActive (false);
							}
						);
		} else {
			this.gameObject.SetActive (false);
		}


	}

}
