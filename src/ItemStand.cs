/*
 * Base stand that the player stands on. Activate places it and measures its height down to
 * ManagerParams.YValue, and SetXValue moves it along x while keeping y and z at the default
 * position. TargetPoint gives the point the player is placed on, and Hit fades the broom sprite
 * out.
 */
using System;
using UnityEngine;

public class ItemStand : MonoBehaviour {
	public StandType standType;
	public Vector3 defaultPosition;
	protected float _height;
	protected float _xValue;
	public bool isStatic;
	protected SpriteRenderer _spriteRenderer;
	public GameObject GO_Broom;


	public virtual void Activate(Vector3 position) {
		defaultPosition = position;
		transform.position = position;
		// E.g. YValue -5 and a stand at y 2 give a height of 7.
		_height = Mathf.Abs(ManagerParams.YValue - defaultPosition.y);
		_xValue = position.x;
		_spriteRenderer = GO_Broom.GetComponent<SpriteRenderer>();
		_spriteRenderer.color = Color.white;
	}


	public virtual void SwingOn() {
	}

	public virtual void SwingOff() {
	}

	public virtual void Hit() {
		// Fades the sprite's alpha from 1 to 0 over 0.2 s; Activate must run first because it
		// fetches the renderer.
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
	|* PUBLIC PROPERTIES                       *|
	\*******************************************/

	public float XValue {
		// Reports the x given to Activate; SetXValue moves the transform without changing it.
		get { return _xValue; }
	}

	public virtual Vector3 TargetPoint {
		get { return transform.position; }
	}

	/*******************************************\
	|* PUBLIC METHODS                          *|
	\*******************************************/

	public virtual void SetXValue(float x) {
		transform.position = new Vector3(x, defaultPosition.y, defaultPosition.z);
	}


	/*******************************************\
	|* GETTER\SETTER METHODS                   *|
	\*******************************************/

	public float Height {
		get { return _height; }
	}
}
