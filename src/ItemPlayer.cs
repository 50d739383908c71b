/*
 * Drives the player's character: Activate builds the character model, wand and spell from prefabs,
 * then EnterFrame, called each frame from outside, moves it along x on its stand and runs the arm
 * through an idle sway, a raise, a wait and a lowering. TouchDown starts the raise, and reaching
 * armAngleMax calls Shoot, which fires a volley by coroutine. As the spell reports each bullet
 * finished, the volley count goes down, and at zero SceneGame is told whether the round goes on or
 * is lost. Boost states from ManagerGame's player set the shield, target size and extra bullet,
 * both at Activate and whenever they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemPlayer : Character {
	public bool IsPausable;
	public WandTarget Wand_Target;
	public ItemShield Item_Shield;
	public float armSpeed;
	public float armAngleMin;
	public float armAngleMax;
	/// <summary>
	/// Current Z rotation of the arm in degrees, held between armAngleMin and armAngleMax while
	/// raising and lowering; in the idle sway it is just the sine of the phase, so it stays within
	/// -1 to 1.
	/// </summary>
	public float armAngle;
	/// <summary>
	/// Arm phase read by EnterFrame: IDLE sways, UP raises, WAIT holds during the volley, DOWN
	/// lowers.
	/// </summary>
	public HandState handState;
	public Vector3 diff3;

	Transform _trArm;
	Transform _trWandPlace;
	/// <summary>
	/// Phase of the idle sway, advanced 5 per second; Activate and TouchDown reset it to 0, so the
	/// sway restarts at angle 0.
	/// </summary>
	float _timeValue;
	public Transform Point_Center;
	/// <summary>
	/// Bullets of the current volley not yet reported finished; reaching 0 ends the volley.
	/// </summary>
	int _bulletCount;
	/// <summary>
	/// Head or body hits in the current volley; a single hit makes the volley end in "Next" rather
	/// than "GameOver".
	/// </summary>
	int _enemyHits;
	int _headShots;

	/// <summary>
	/// 1 while the power-shot boost is active, adding one bullet to each volley, otherwise 0.
	/// </summary>
	int _additionalBullet;

	int _soundIDTargeting;
	int _soundIDShoot;

	/// <summary>
	/// Shoot sounds of the current volley, kept so a landing bullet can fade them; Shoot replaces
	/// the list for each volley.
	/// </summary>
	List<ItemAudioSource> _arrayShoots;

	void Start() {
	}

	void OnEnable() {
		// Added here and removed in OnDisable, so enabling the object again does not register a
		// second handler.
		ManagerGame.Instance.Player.callBackBoosts += CallBackBoosts;
	}

	void OnDisable() {
		ManagerGame.Instance.Player.callBackBoosts -= CallBackBoosts;
	}

	/// <summary>
	/// Order matters: LoadChar sets charID and the arm transforms that LoadWand and LoadSpell use,
	/// and SetStand must run before the stand is activated. Boost states are read once here; later
	/// changes arrive through CallBackBoosts.
	/// </summary>
	public override void Activate(Vector3 position, Chars charID, Wands wandID, Spells spellID, ItemStand itemStand) {
		charState = CharState.IDLE;
		_charDirection = 1;
		_timeValue = 0;
		transform.position = position;
		_xValue = position.x;

		LoadChar(charID);
		LoadWand(wandID);
		LoadSpell(spellID);

		armSpeed = ManagerGame.Instance.WandSpeed;

		SetStand(itemStand);
		_itemStand.Activate(position);

		bool isActive;
		isActive = ManagerGame.Instance.Player.dataBoostShield.State == BoostState.ACTIVE;
		// Init clears the used flag so the shield can work again; Enable(false) and Disable(false)
		// snap to the final opacity without fading.
		Item_Shield.Init();
		if ( isActive ) {
			Item_Shield.Enable(false);
		} else {
			Item_Shield.Disable(false);
		}

		isActive = ManagerGame.Instance.Player.dataBoostBigWand.State == BoostState.ACTIVE;
		if ( isActive ) {
			Wand_Target.SetSize(3);
		} else {
			Wand_Target.SetSize(1);
		}

		isActive = ManagerGame.Instance.Player.dataBoostPowerShot.State == BoostState.ACTIVE;
		if ( isActive ) {
			_additionalBullet = 1;
		} else {
			_additionalBullet = 0;
		}
	}

	/// <summary>
	/// Keeps _xValue in step with the new position, so the next EnterFrame continues from this x
	/// rather than the old one.
	/// </summary>
	public void SetXValue(Vector3 position) {
		transform.position = position;
		_xValue = position.x;
	}

	/// <summary>
	/// Starts the raise; EnterFrame grows armAngle until it reaches armAngleMax and then calls
	/// Shoot. The targeting sound id is kept so Shoot can stop it.
	/// </summary>
	public void TouchDown() {
		_timeValue = 0;
		SetCharacterState(CharAnimationState.Shoot);
		handState = HandState.UP;

		_soundIDTargeting = ManagerSounds.PlayEffect("spell_" + _itemSpell.spellID + "_targeting");
	}

	public void Shoot() {
		// Only a raised arm fires, so one TouchDown gives one volley; calls during WAIT or DOWN
		// are ignored.
		if ( handState != HandState.UP ) {
			return;
		}
		ManagerSounds.StopSound(_soundIDTargeting, 0.02f);

		_arrayShoots = new List<ItemAudioSource>();

		handState = HandState.WAIT;
		// E.g. a spell with 2 bullets and an active power shot gives 3; CallBackFinishSpell counts
		// this down.
		_bulletCount = _itemSpell.countBullets + _additionalBullet;
		_enemyHits = 0;
		StartCoroutine(AutoShoot());
		// After 0.3 s the arm starts lowering, whether or not the volley has finished.
		StartCoroutine(ArmBack(0.3f));
	}

	/// <summary>
	/// Applies a boost change at once, mirroring what Activate sets from the stored boost states;
	/// states other than ACTIVE and PASSIVE are ignored.
	/// </summary>
	public void CallBackBoosts(Boosts boostID, BoostState state) {
		if ( state == BoostState.ACTIVE ) {
			if ( boostID == Boosts.SHIELD ) {
				// A shield already spent this round is not brought back.
				if ( ! Item_Shield.ShieldUsed ) {
					Item_Shield.Enable();
				}
			} else if ( boostID == Boosts.BIGWAND ) {
				Wand_Target.SetSize(3);
			} else if ( boostID == Boosts.POWERSHOT ) {
				_additionalBullet = 1;
			}

		} else if ( state == BoostState.PASSIVE ) {
			if ( boostID == Boosts.SHIELD ) {
				Item_Shield.Disable();
			} else if ( boostID == Boosts.BIGWAND ) {
				Wand_Target.SetSize(1);
			} else if ( boostID == Boosts.POWERSHOT ) {
				_additionalBullet = 0;
			}
		}
	}

	IEnumerator AutoShoot() {
		float angleWand;
		float bulletInterval = _itemSpell.bulletInterval;
		// A power-shot volley from a spell with no interval gets 0.32 s between bullets; other
		// spells keep their own interval, and a zero interval fires every bullet in the same
		// frame.
		if ( _additionalBullet == 1 && _itemSpell.bulletInterval == 0 ) {
			bulletInterval = bulletInterval + 0.32f;
		}

		// The bound is read once, so a power-shot boost toggled mid-volley does not change how many
		// bullets go out: it stays the _bulletCount that Shoot set.
		int bullets = _itemSpell.countBullets + _additionalBullet;
		for ( int i = 0; i < bullets  ; i ++ ) {
			// The wand's world Z rotation gives the shot direction; facing left (-1) turns it by
			// 180 degrees.
			angleWand = _itemWand.transform.eulerAngles.z;
			if ( _charDirection == -1 ) {
				angleWand += 180;
			}
			if ( _itemWand.wandID == Wands.dobby && _itemSpell.spellID == Spells.s07 ) {
				_itemWand.Hide();
			}

			var _item = ManagerSounds.PlayEffect2("spell_" + _itemSpell.spellID + "_shoot", 0f, 0.02f, false);
			_arrayShoots.Add(_item);
			// The start point is read fresh for each bullet, so it follows the arm as it moves.
			_itemSpell.Shoot(angleWand, _itemWand.PointTarget.position);
			if ( 0 < bulletInterval ) {
				yield return new WaitForSeconds(bulletInterval);
			}
		}
	}

	/// <summary>
	/// Switches the arm to DOWN after the delay, so EnterFrame starts lowering it.
	/// </summary>
	IEnumerator ArmBack(float delay) {
		yield return new WaitForSeconds(delay);
		handState = HandState.DOWN;
		if ( _itemWand.wandID == Wands.dobby ) {
			_itemWand.Show();
		}
	}

	/// <summary>
	/// Only an idle, living character reacts, so a dead or unloaded one is not killed again.
	/// Random.Range with ints excludes the top, so the sound is char_death_1 or char_death_2.
	/// </summary>
	public override void Hit(BulletCallBack hitPlace, Spells spellID) {
		if ( charState != CharState.IDLE ) {
			return;
		}
		ManagerSounds.PlayEffect("spell_" + spellID + "_hitchar");
		ManagerSounds.PlayEffect("char_death_" + UnityEngine.Random.Range(1, 3));
		StartCoroutine( DelayKill(0f, hitPlace) );
	}

	/// <summary>
	/// Head and body hits both end in Kill; any other hit place does nothing.
	/// </summary>
	IEnumerator DelayKill(float time, BulletCallBack hitPlace) {
		yield return new WaitForSeconds(time);
		if ( hitPlace == BulletCallBack.Head ) {
			Kill();
		} else if ( hitPlace == BulletCallBack.Body ) {
			Kill();
		}
	}

	/// <summary>
	/// Replaces the character model, removing the old model's trigger handler before destroying it.
	/// The prefab path ends in the enum name of the id.
	/// </summary>
	public void LoadChar(Chars charID) {
		this.charID = charID;
		if ( _goChar ) {
			_goChar.transform.Find("Collider").gameObject.GetComponent<TriggerProvider>().onTriggerEnter -= OnPlayerTriggerEnter;
			Destroy(_goChar);
			_goChar = null;
			_trArm = null;
			_trWandPlace = null;
		}

		var goPrefab = Resources.Load<GameObject>( "Chars/Game/Prefabs/ItemChar_" + charID );
		_goChar = Instantiate(goPrefab, transform);
		var point_Bottom = _goChar.transform.Find("Point_Bottom");
		Point_Center = _goChar.transform.Find("Point_Center");

		float scaleY = _goChar.transform.localScale.y;
		// Offsets the model so its Point_Bottom sits on this object's origin, scaled by the
		// model's Y scale: Point_Bottom at (0.2, -1.5) with scale 0.5 gives (-0.1, 0.75).
		_goChar.transform.localPosition = new Vector3(point_Bottom.localPosition.x * -1 * scaleY, point_Bottom.localPosition.y * -1 * scaleY, 0);
		// The shield takes the same offset so it lines up with the model.
		Item_Shield.transform.localPosition = _goChar.transform.localPosition;

		// Two rig layouts: the shoulder sits directly under the model root or under a body node,
		// and both lead to the arm pivot and the PointWand anchor.
		if ( _goChar.transform.Find("shoulder_left") != null ) {
			_trArm = _goChar.transform.Find("shoulder_left").Find("rotate_hand_to_shoot");
			_trWandPlace = _goChar.transform.Find("shoulder_left").Find("rotate_hand_to_shoot").Find("hand_left").Find("PointWand");
		} else {
			_trArm = _goChar.transform.Find("body").Find("shoulder_left").Find("rotate_hand_to_shoot");
			_trWandPlace = _goChar.transform.Find("body").Find("shoulder_left").Find("rotate_hand_to_shoot").Find("hand_left").Find("PointWand");

		}

		_goChar.transform.Find("Collider").gameObject.GetComponent<TriggerProvider>().onTriggerEnter += OnPlayerTriggerEnter;

		_animator = _goChar.GetComponent<Animator>();
		SetCharacterState(CharAnimationState.Idle);
	}

	/// <summary>
	/// Tears down the model, stand, wand and spell, and sets NONE so that EnterFrame and Hit do
	/// nothing until the next Activate.
	/// </summary>
	public void UnloadAll() {
		charState = CharState.NONE;

		if ( _goChar ) {
			_goChar.transform.Find("Collider").gameObject.GetComponent<TriggerProvider>().onTriggerEnter -= OnPlayerTriggerEnter;
			Destroy(_goChar);
			_goChar = null;
			_trArm = null;
			_trWandPlace = null;
		}

		if ( _itemStand != null ) {
			Destroy(_itemStand.gameObject);
			_itemStand = null;
		}

		if ( _itemWand ) {
			// After LoadWand, Wand_Target is a child of the wand, so it is moved back under the
			// player first or it would be destroyed along with the wand.
			Wand_Target.transform.parent = transform;
			Destroy(_itemWand.gameObject);
			_itemWand = null;
		}

		if ( _itemSpell ) {
			_itemSpell.CallBackFinish -= CallBackFinishSpell;
			Destroy(_itemSpell.gameObject);
			_itemSpell = null;
		}

		Item_Shield.Hide();
		Wand_Target.Hide();
	}

	public void Flip() {
		_charDirection *= -1;
		// The X scale changes sign on each call, as the direction does.
		_goChar.transform.localScale = new Vector3(_goChar.transform.localScale.x * -1, _goChar.transform.localScale.y, _goChar.transform.localScale.z);
	}

	/// <summary>
	/// Needs LoadChar first: the wand is created under PointWand's parent and placed at PointWand's
	/// position.
	/// </summary>
	public void LoadWand(Wands wandID) {
		if ( _itemWand ) {
			Wand_Target.transform.parent = transform;
			Destroy(_itemWand.gameObject);
			_itemWand = null;
		}

		var goPrefab = Resources.Load<GameObject>( "Wands/Game/Prefabs/Wand_" + wandID );
		var goWand = Instantiate(goPrefab, _trWandPlace.parent);
		_itemWand = goWand.GetComponent<ItemWand>();
		_itemWand.SetToPosition( _trWandPlace.position );
		_itemWand.SetState(_wandState);
		// Cancels the model's X scale so the wand keeps its own size: a model scale of 0.5 gives a
		// wand scale of 2.
		float ns = 1f / _goChar.transform.localScale.x;
		_itemWand.transform.localScale = new Vector3(ns,ns,1);

		// The target rides on the wand, placed distanceFromTop along the wand's local x beyond
		// PointTarget, with its world rotation reset to zero.
		Wand_Target.transform.parent = goWand.transform;
		Vector3 localPos = _itemWand.PointTarget.localPosition;
		Wand_Target.transform.localPosition = new Vector3(localPos.x + Wand_Target.distanceFromTop, localPos.y, localPos.z);
		Wand_Target.transform.eulerAngles = Vector3.zero;

	}

	/// <summary>
	/// The spell is created at the scene root, and its Awake fills the bullet pool; it takes the
	/// charID that LoadChar set.
	/// </summary>
	public void LoadSpell(Spells spellID) {
		if ( _itemSpell ) {
			_itemSpell.CallBackFinish -= CallBackFinishSpell;
			Destroy(_itemSpell.gameObject);
			_itemSpell = null;
		}

		var goPrefab = Resources.Load<GameObject>( "Spells/Game/Prefabs/ItemSpell_" + spellID );
		var goSpell = Instantiate(goPrefab);
		_itemSpell = goSpell.GetComponent<ItemSpell>();
		_itemSpell.CallBackFinish += CallBackFinishSpell;
		_itemSpell.SetCharID(charID);
		_itemSpell.spellID = spellID;
	}

	/// <summary>
	/// Fades out each shoot sound of the current volley over 0.4 s.
	/// </summary>
	void StopShootSounds() {
		for ( int i = 0; i < _arrayShoots.Count; i ++ ) {
			
			_arrayShoots[i].StopSound(0.4f);
		}
	}

	/// <summary>
	/// Runs once per finished bullet. E.g. three bullets ending Wall, Out and Body leave
	/// _bulletCount 0 and _enemyHits 1, so the scene gets "Next"; with no head or body hit it gets
	/// "GameOver".
	/// </summary>
	void CallBackFinishSpell(BulletCallBack v, ItemBullet itemBullet) {
		_bulletCount --;
		if ( v == BulletCallBack.Wall ) {
			StopShootSounds();
		} else if ( v == BulletCallBack.Body ) {
			_enemyHits ++;
			StopShootSounds();
			ManagerSounds.PlayEffect("enemy_death_" + UnityEngine.Random.Range(1, 3));
			SceneGame.Instance.CallBackPlayer("BulletHit", "Body", itemBullet);
		} else if ( v == BulletCallBack.Head ) {
			_enemyHits ++;
			StopShootSounds();
			ManagerSounds.PlayEffect("enemy_death_" + UnityEngine.Random.Range(1, 3));
			SceneGame.Instance.CallBackPlayer("BulletHit", "Head", itemBullet);
		} else if ( v == BulletCallBack.Out ) {
		}

		if ( _bulletCount <= 0 ) {
			SceneGame.Instance.CallBackPlayer("BulletsFinished", 0 < _enemyHits ? "Next" : "GameOver", null);
		}
	}

	void OnPlayerTriggerEnter(Collider2D collider) {
	}

	/// <summary>
	/// An active, unspent shield takes the hit and the character lives; otherwise the character
	/// dies, its wand fades, the stand reacts and the scene is told "GameOver".
	/// </summary>
	public void Kill() {
		if ( Item_Shield.ShieldOn ) {
			Item_Shield.UseShield();
			SceneGame.Instance.CallBackPlayer("BulletsFinished", "Shield", null);
			return;
		}
		charState = CharState.DEAD;
		_itemWand.FadeOut();
		_itemStand.Hit();
		SetCharacterState(CharAnimationState.Dead);
		SceneGame.Instance.CallBackPlayer("GameOver", string.Empty, null);
	}

	public override void SetStand(ItemStand itemStand) {
		this._itemStand = itemStand;
	}

	/// <summary>
	/// Setting the same state twice is ignored, so each behaviour runs only on a change; Walk runs
	/// its behaviour only on a static stand.
	/// </summary>
	public override void SetCharacterState(CharAnimationState newState) {
		if ( currentState == newState ) {
			return;
		}

		currentState = newState;

		switch (currentState) {
		case CharAnimationState.Idle:
			IdleBehaviour();
			break;
		case CharAnimationState.Walk:
			if ( _itemStand.isStatic ) {
				WalkBehaviour();
			}
			break;
		case CharAnimationState.Shoot:
			ShootBehaviour();
			break;
		case CharAnimationState.Dead:
			DeadBehaviour();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// v is this frame's x step. The y comes from the stand's TargetPoint, so on a swinging broom
	/// the player bobs with it.
	/// </summary>
	public override void EnterFrame(float v) {
		if ( charState != CharState.IDLE ) {
			return;
		}
		_xValue += v;
		_itemStand.SetXValue(_xValue);
		Vector3 pos;
		pos = new Vector3(_xValue, _itemStand.TargetPoint.y, 0);
		transform.position = pos;

		if ( handState == HandState.UP ) {
			// E.g. armSpeed 100 raising from 0 to armAngleMax 60 takes 0.6 s; lowering runs three
			// times as fast, so 0.2 s.
			armAngle += Time.deltaTime * armSpeed;
			if ( armAngleMax <= armAngle ) {
				armAngle = armAngleMax;
				_trArm.localEulerAngles = new Vector3(0, 0, armAngle);
				// Returning skips the rest of the frame, since Shoot has already set WAIT.
				Shoot();
				return;
			}
			_trArm.localEulerAngles = new Vector3(0, 0, armAngle);
		} else if ( handState == HandState.DOWN ) {
			armAngle -= Time.deltaTime * armSpeed * 3;
			if ( armAngle <= armAngleMin ) {
				armAngle = armAngleMin;
				// The arm is back at rest, so the sway and the idle animation resume.
				handState = HandState.IDLE;
				SetCharacterState(CharAnimationState.Idle);
			}
			_trArm.localEulerAngles = new Vector3(0, 0, armAngle);
		} else if ( handState == HandState.IDLE ) {
			// One sway cycle takes 2π/5, about 1.26 s.
			armAngle = Mathf.Sin(_timeValue);
			_trArm.localEulerAngles = new Vector3(0, 0, armAngle);
			_timeValue += Time.deltaTime * 5;
		}
	}
}
