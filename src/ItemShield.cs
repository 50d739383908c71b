/*
 * Controls a one-use shield around the player. Enable and Disable fade its sprite and switch its
 * collider, MakeIdle pulses it while active, and Deffend spends it. Deffend runs when an enemy
 * bullet enters its trigger or when the player's Kill calls UseShield; it marks the shield used,
 * tells SceneGame, pops a text badge and flashes the sprite before disabling itself. Each opacity
 * fade first stops the one already running on this object, and a used shield stays off until Init.
 */
using UnityEngine;
using System;

public class ItemShield : MonoBehaviour {
	public Transform Text_Block;
	public ShieldState shieldState;
	public SpriteRenderer sprite;
	public Rigidbody2D rigidBody;
	public Collider2D collider2DShield;
	/// <summary>
	/// Current sprite alpha, updated by every fade so the next fade can start from where the last
	/// one stopped.
	/// </summary>
	public float opacity;
	public float opacityMax;
	public float timeForEnable;
	public float timeForDisable;
	public float timeForDeffend;

	/// <summary>
	/// Set by Deffend and cleared only by Init; while set, both Enable and Deffend do nothing.
	/// </summary>
	bool _shieldUsed;

	public void Init() {
		_shieldUsed = false;
		Text_Block.localScale = new Vector3(0, 0, 1);
	}

	public bool ShieldUsed {
		get { return _shieldUsed; }
	}

	public void UseShield() {
		Deffend();
	}

	public void Deffend() {
		// Only an active, unspent shield reacts, and INACTION during the flash also blocks a
		// second hit.
		if ( shieldState != ShieldState.ACTIVE || _shieldUsed ) {
			return;
		}
		_shieldUsed = true;
		SceneGame.Instance.CallBackPlayer("BulletsFinished", "Shield", null);
		iTween.Stop(gameObject);
		PopText();
		// opacity
		shieldState = ShieldState.INACTION;
		// Flashes alpha from its current value to 1 over timeForDeffend, then Disable fades it
		// out; the state is INACTION rather than PASSIVE, so Disable still runs.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", opacity,
				"to", 1f,
				"time", timeForDeffend,
				"easetype", iTween.EaseType.easeInBounce,
				"onupdate",
				(Action<float>) ( (newValue) => {
					opacity = newValue;
					sprite.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
					Disable();
				})
			)
		);
	}

	/// <summary>
	/// Scales the text from 0 to 1 in 0.08 s, then after 0.35 s fades its alpha from 1 to 0 in 0.1
	/// s. Stopping and resetting first makes a repeated pop start over.
	/// </summary>
	void PopText() {
		SpriteRenderer sr = Text_Block.GetComponent<SpriteRenderer>();
		iTween.Stop(Text_Block.gameObject);
		Text_Block.localScale = new Vector3(0, 0, 1);
		sr.color = new Color(1, 1, 1, 1);
		// center text
		iTween.ValueTo(
			Text_Block.gameObject,
			iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.08f,
				"easetype", iTween.EaseType.easeInBounce,
				"onupdate",
				(Action<float>) ( (newValue) => {
					Text_Block.localScale = new Vector3(newValue, newValue, 1);
				}),
				"onComplete",
				(Action) ( ()=> {
					// disappear
					iTween.ValueTo(
						Text_Block.gameObject,
						iTween.Hash(
							"from", 1f,
							"to", 0f,
							"time", 0.1f,
							"delay", 0.35f,
							"easetype", iTween.EaseType.linear,
							"onupdate",
							(Action<float>) ( (newValue) => {
								sr.color = new Color(1, 1, 1, newValue );
							}),
							"onComplete",
							(Action) ( ()=> {
							})
						)
					);

				})
			)
		);

	}

	/// <summary>
	/// Turns the collider and sprite on at once and fades alpha up to opacityMax; with anim false,
	/// or when already at opacityMax, it snaps there and starts the pulse.
	/// </summary>
	public void Enable(bool anim = true) {
		if ( shieldState == ShieldState.ACTIVE || _shieldUsed ) {
			return;
		}
		Text_Block.localScale = new Vector3(0, 0, 1);
		shieldState = ShieldState.ACTIVE;
		collider2DShield.enabled = true;
		sprite.enabled = true;
		iTween.Stop(gameObject);
		float time;
		if ( opacity != opacityMax && anim ) {
			// Scales the fade by how far the opacity is from opacityMax.
			time = timeForEnable * Math.Abs(opacityMax - opacity) / opacityMax;
		} else {
			opacity = opacityMax;
			sprite.color = new Color(1, 1, 1, opacity);
			MakeIdle();
			return;
		}
		// E.g. opacity 0.2, opacityMax 0.8 and timeForEnable 1 give a 0.75 s fade.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", opacity,
				"to", opacityMax,
				"time", time,
				"easetype", iTween.EaseType.easeInBounce,
				"onupdate",
				(Action<float>) ( (newValue) => {
					opacity = newValue;
					sprite.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
					opacity = opacityMax;
					MakeIdle();
				})
			)
		);

	}

	/// <summary>
	/// Only hides the visuals; the state and the collider stay as they are.
	/// </summary>
	public void Hide() {
		iTween.Stop(Text_Block.gameObject);
		Text_Block.localScale = new Vector3(0, 0, 1);
		sprite.color = new Color(1, 1, 1, 0);
	}

	/// <summary>
	/// Pulses alpha between opacityMax - 0.3 and opacityMax, 0.7 s each way, until another fade
	/// stops it.
	/// </summary>
	public void MakeIdle() {
		iTween.Stop(gameObject);
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", opacityMax - 0.3f,
				"to", opacityMax,
				"time", 0.7f,
				"loopType", "pingPong",
				"easetype", iTween.EaseType.linear,
				"onupdate",
				(Action<float>) ( (newValue) => {
					opacity = newValue;
					sprite.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
				})
			)
		);
	}

	public void Disable(bool anim = true) {
		if ( shieldState == ShieldState.PASSIVE ) {
			return;
		}
		// The collider goes off at once, so bullets pass through while the fade runs.
		collider2DShield.enabled = false;
		shieldState = ShieldState.PASSIVE;
		iTween.Stop(gameObject);
		float time;
		if ( opacity != 0 && anim ) {
			// Time is scaled by the alpha still left: opacity 0.4, opacityMax 0.8 and
			// timeForDisable 0.5 give 0.25 s, and after a Deffend flash to 1 the fade is longer
			// than timeForDisable.
			time = timeForDisable * opacity / opacityMax;
		} else {
			opacity = 0;
			sprite.color = new Color(1, 1, 1, opacity);
			sprite.enabled = false;
			return;
		}
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", opacity,
				"to", 0f,
				"time", time,
				"easetype", iTween.EaseType.easeInBounce,
				"onupdate",
				(Action<float>) ( (newValue) => {
					opacity = newValue;
					sprite.color = new Color(1, 1, 1, newValue);
				}),
				"onComplete",
				(Action) ( ()=> {
					opacity = 0;
					sprite.enabled = false;
				})
			)
		);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		string tag = collision.tag;
		// Only bullets tagged as enemy bullets spend the shield.
		if ( tag == "bullet_enemy" ) {
			Deffend();
		}
	}

	public bool ShieldOn {
		// True while the shield would absorb the next hit.
		get { return !_shieldUsed && shieldState == ShieldState.ACTIVE; }
	}
}
