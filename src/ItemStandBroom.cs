/*
 * Stand on a broom that bobs up and down. Each SetXValue call, made every frame while the player
 * moves, advances a sine phase and sets the broom's local y. TargetPoint returns the broom's world
 * position, so the rider bobs with it.
 */
using System;
using UnityEngine;

public class ItemStandBroom : ItemStand {
	public bool swingOn;
	public float amplitude;
	public float amplitudeSpeed;

	float _timeValue;	

	public override void Activate(Vector3 position) {
		// Each activation turns swinging on and restarts the phase at 0.
		SwingOn();
		defaultPosition = position;
		transform.position = position;
		_height = Mathf.Abs(ManagerParams.YValue - defaultPosition.y);
		_timeValue = 0;
		_xValue = position.x;
		_spriteRenderer = GO_Broom.GetComponent<SpriteRenderer>();
		_spriteRenderer.color = Color.white;
	}

	public override void SwingOn() {
		swingOn = true;
	}

	public override void SwingOff() {
		swingOn = false;
	}

	public override void Hit() {
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 1f,
				"to", 0f,
				"time", 0.2f,
				"onupdate",
				(Action<float>) ( (newValue) => {
					_spriteRenderer.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
				})
			)
		);
	}

	/*******************************************\
	|* PUBLIC METHODS                          *|
	\*******************************************/

	public override void SetXValue(float x) {
		if ( swingOn ) {
			// amplitude 0.3 keeps the broom within ±0.3 of local y 0, and one cycle takes 2π /
			// amplitudeSpeed seconds.
			float y = Mathf.Sin(_timeValue) * amplitude;
			// The phase only advances while swinging, so SwingOff freezes the broom where it is.
			_timeValue += Time.deltaTime * amplitudeSpeed;
			GO_Broom.transform.localPosition = new Vector3(GO_Broom.transform.localPosition.x, y, GO_Broom.transform.localPosition.z);
		}
		transform.position = new Vector3(x, defaultPosition.y, defaultPosition.z);
	}

	/*******************************************\
	|* PUBLIC PROPERTIES                       *|
	\*******************************************/
	public override Vector3 TargetPoint {
		get { return GO_Broom.transform.position; }
	}
}
