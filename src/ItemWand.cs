/*
 * A wand shown through one of two child objects, dark or light, chosen by SetState; Show, Hide,
 * Activate and FadeOut act on that choice, and each returns at once for the dobby wand.
 * PointTarget marks where the player's bullets start.
 */
using System;
using UnityEngine;
public class ItemWand : MonoBehaviour {
	public Wands wandID;
	public WandState wandState;
	public Transform PointTarget;

	public GameObject Wand_Dark;
	public GameObject Wand_Light;
	SpriteRenderer _sprite;

	public void SetState(WandState wandState) {
		this.wandState = wandState;
		if ( wandID == Wands.dobby ) {
			return;
		}
		if ( this.wandState == WandState.DARK ) {
			Wand_Light.SetActive(false);
			Wand_Dark.SetActive(true);
			// The chosen child's sprite is kept for Activate and FadeOut, so SetState must run
			// before them.
			_sprite = Wand_Dark.GetComponent<SpriteRenderer>();
		} else {
			Wand_Light.SetActive(true);
			Wand_Dark.SetActive(false);
			_sprite = Wand_Light.GetComponent<SpriteRenderer>();
		}
	}

	public void Show() {
		if ( wandID == Wands.dobby ) {
			return;
		}
		if ( wandState == WandState.DARK ) {
			// Only the current state's child is turned back on.
			Wand_Dark.SetActive(true);
		} else {
			Wand_Light.SetActive(true);
		}
	}

	public void Hide() {
		if ( wandID == Wands.dobby ) {
			return;
		}
		Wand_Light.SetActive(false);
		Wand_Dark.SetActive(false);
	}

	public void SetToPosition(Vector3 vec3) {
		transform.position = vec3;
	}

	public void Activate() {
		if ( wandID == Wands.dobby ) {
			return;
		}
		_sprite.color = Color.white;
	}

	public void FadeOut() {
		if ( wandID == Wands.dobby ) {
			return;
		}
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 1f,
				"to", 0f,
				"time", 0.2f,
				"onupdate",
				(Action<float>) ( (newValue) => {
					_sprite.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
				})
			)
		);
	}

}
