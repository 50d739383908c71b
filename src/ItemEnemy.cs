/*
 * Controls an enemy built from prefabs loaded by id: a character model, a wand in its left hand, a
 * spell that fires bullets and a stand it rides on. Activate loads the character first, because
 * the wand is parented under the arm it finds and the spell takes its charID. AimAt turns the arm
 * toward a target, sometimes off by a random offset, then triggers Shoot, which fires the spell's
 * bullets and lowers the arm a second later. EnterFrame moves and animates the enemy only while it
 * is IDLE and the hand is not in WAIT; Kill ends in DEAD and notifies SceneGame.
 */
using System.Collections;
using UnityEngine;
using System;

public class ItemEnemy : Character
{
  /// <summary>
  /// Degrees per second the arm rises while UP; it falls at twice this rate while DOWN.
  /// </summary>
  public float armSpeed;
  public float armAngleMin;
  public float armAngleMax;
  public float armAngle;
  public HandState handState;
  
  private Transform Point_Center;
  private Transform _trArm;
  private Transform _trWandPlace;
  private float _timeValue;
  private GameObject _goHead;
  private GameObject _goBody;
  private int _soundIDShoot;

  public ItemChestToTake rewardChest;
  private Coroutine _armCoroutine;

  private void Awake()
  {
    this.charState = CharState.NONE;
  }

  public override void Activate(Vector3 position, Chars charID, Wands wandID, Spells spellID, ItemStand itemStand)
  {
    this.charState = CharState.IDLE;
    // Set to 1 so the Flip inside LoadChar leaves the enemy facing -1 with a mirrored model.
    this._charDirection = 1;

    this._timeValue = 0;

    this.transform.position = position;
    this._xValue = position.x;

    LoadChar(charID);

    LoadWand(wandID);

    LoadSpell(spellID);




    SetStand(itemStand);
    this._itemStand.Activate(position);
  }

  public void LoadChar(Chars charID)
  {
    if (_goChar)
    {
      Destroy(_goChar);
      _goChar = null;

      this._trArm = null;
      this._trWandPlace = null;
    }

    this.charID = charID;
    GameObject goPrefab = Resources.Load<GameObject>("Chars/Game/Prefabs/ItemChar_" + charID);
    _goChar = Instantiate(goPrefab, this.transform);

    float preScale = _goChar.transform.localScale.x;
    Transform pointBottom = _goChar.transform.Find("Point_Bottom");
    this.Point_Center = _goChar.transform.Find("Point_Center");
    // Offsets the model so Point_Bottom lands on the enemy origin; e.g. Point_Bottom at (0.2,
    // -1.5) with scale 0.5 gives (-0.1, 0.75).
    _goChar.transform.localPosition = new Vector3(pointBottom.localPosition.x * -1 * preScale, pointBottom.localPosition.y * -1 * preScale, 0);

    if (_goChar.transform.Find("shoulder_left") != null)
    {
      this._trArm = _goChar.transform.Find("shoulder_left").Find("rotate_hand_to_shoot");
      this._trWandPlace = _goChar.transform.Find("shoulder_left").Find("rotate_hand_to_shoot").Find("hand_left").Find("PointWand");
    }
    else
    {
      this._trArm = _goChar.transform.Find("Body").Find("shoulder_left").Find("rotate_hand_to_shoot");
      this._trWandPlace = _goChar.transform.Find("Body").Find("shoulder_left").Find("rotate_hand_to_shoot").Find("hand_left").Find("PointWand");
    }

    Flip();

    this._goHead = _goChar.transform.Find("Collider_head").gameObject;
    this._goBody = _goChar.transform.Find("Collider_body").gameObject;

    this._animator = _goChar.GetComponent<Animator>();
    this._animator.enabled = true;

    SetCharacterState(CharAnimationState.Idle);
  }

  public void LoadWand(Wands wandID)
  {
    if (_itemWand)
    {
      Destroy(_itemWand.gameObject);
      _itemWand = null;
    }
    GameObject goPrefab = Resources.Load<GameObject>("Wands/Game/Prefabs/Wand_" + wandID);
    // Parented to the hand that holds the wand point, so the wand rotates with the arm.
    GameObject goWand = Instantiate(goPrefab, _trWandPlace.parent);
    this._itemWand = goWand.GetComponent<ItemWand>();

    this._itemWand.SetToPosition(_trWandPlace.position);
    this._itemWand.SetState(this._wandState);
  }

  public void LoadSpell(Spells spellID)
  {
    if (_itemSpell)
    {
      // Unsubscribed before each destroy, so a replaced spell no longer reports to this enemy.
      this._itemSpell.CallBackFinish -= CallBackFinishSpell;
      Destroy(_itemSpell.gameObject);
      _itemSpell = null;
    }
    GameObject goPrefab = Resources.Load<GameObject>("Spells/Game/Prefabs/ItemSpell_" + spellID);
    GameObject goSpell = Instantiate(goPrefab);
    this._itemSpell = goSpell.GetComponent<ItemSpell>();
    // SetCharID sets the owner id, so this enemy's bullets skip it.
    this._itemSpell.isEnemy = true;
    this._itemSpell.CallBackFinish += CallBackFinishSpell;
    this._itemSpell.spellID = spellID;
    this._itemSpell.SetCharID(charID);
  }

  private void CallBackFinishSpell(BulletCallBack v, ItemBullet itemBullet)
  {
    if (v == BulletCallBack.Head)
    {
      ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource(this._soundIDShoot);
      if (itemAudioSource != null && itemAudioSource.state != SoundState.UNUSED)
      {
        // Stops the clip once its remaining length has played; e.g. a 2 s clip at 0.5 s passes 1.5
        // to StopSound.
        float timeRemoveSound = itemAudioSource.dataSound.sound.length - itemAudioSource.source.time;
        itemAudioSource.StopSound(timeRemoveSound); // Remove sound after impact
        this._soundIDShoot = -1;
      }
    }
    else if (v == BulletCallBack.Out)
    {
      // A bullet leaving the screen returns the scene to the GAME state; other results are ignored
      // here.
      SceneGame.Instance.gameState = GameState.GAME;
    }
  }

  public void UnloadAll()
  {
    // NONE makes EnterFrame and Hit ignore this enemy until the next Activate.
    this.charState = CharState.NONE;
    if (_goChar)
    {
      Destroy(_goChar);
      _goChar = null;


      this._trArm = null;
      this._trWandPlace = null;
    }

    if (_itemWand)
    {
      Destroy(_itemWand.gameObject);
      _itemWand = null;
    }

    if (_itemSpell)
    {
      this._itemSpell.CallBackFinish -= CallBackFinishSpell;
      Destroy(_itemSpell.gameObject);
      _itemSpell = null;
    }
  }

  public void TouchDown()
  {
  }

  public void Shoot()
  {
    // WAIT freezes movement and arm animation in EnterFrame until ArmBack sets DOWN.
    this.handState = HandState.WAIT;


    this._soundIDShoot = ManagerSounds.PlayEffect("spell_" + _itemSpell.spellID + "_shoot");
    StartCoroutine(AutoShoot());
    
    // Kept so AimAt can cancel the pending lowering before a new shot.
    this._armCoroutine = StartCoroutine(ArmBack(1f));
  }

  private IEnumerator AutoShoot()
  {
    for (int i = 0; i < _itemSpell.countBullets; i++)
    {
      float angleWand = _itemWand.transform.eulerAngles.z;
      if (this._charDirection == -1)
      {
        // The model is mirrored by a negative x scale, so 180 turns the wand angle toward the
        // facing side.
        angleWand = angleWand + 180;
      }
      _itemSpell.Shoot(angleWand, _itemWand.PointTarget.position);

      if (_itemSpell.bulletInterval > 0)
      {
        yield return new WaitForSeconds(_itemSpell.bulletInterval);
      }
    }
  }

  public void AimAt(Vector3 targetPosition)
  {
    if (this._armCoroutine != null)
    {
      StopCoroutine(_armCoroutine);
      this._armCoroutine = null;
    }

    SetCharacterState(CharAnimationState.Shoot);
    this.handState = HandState.WAIT;



    Vector2 relative = (_trArm.position - targetPosition).normalized;
    // Angle of the vector from the target to the arm, with y negated; a target 4 units left of and
    // 4 below the arm gives -45 degrees.
    float angle = Mathf.Atan2(-relative.y, relative.x);
    angle = angle * 180f / Mathf.PI;
    float valueRand = 0;
    if (UnityEngine.Random.value < 0.5f)
    {
      // Integer Range excludes its maximum, so the offset is 15 to 29 degrees either way.
      valueRand = UnityEngine.Random.Range(15, 30);
    }
    else
    {
      valueRand = -UnityEngine.Random.Range(15, 30);
    }

    // About 30% of shots use the offset angle; the rest aim straight.
    if (UnityEngine.Random.value <= 0.3f)
    {
      this.armAngle = angle + valueRand;
    }
    else
    {
      this.armAngle = angle;
    }

    iTween.Stop(gameObject);
    // The arm snaps to 0 and sweeps to armAngle over 0.05 s; Shoot follows 0.05 s after the sweep
    // ends.
    _trArm.localEulerAngles = new Vector3(0, 0, 0);
    iTween.ValueTo(gameObject, iTween.Hash(
    "from", 0f,
    "to", 1f,
    "time", 0.05f,
    "easetype", iTween.EaseType.linear,
    "onupdate", new Action<float>((newValue) =>
    {
      _trArm.localEulerAngles = new Vector3(0, 0, this.armAngle * newValue);
    }),
    "onComplete", new Action(() =>
    {
      ManagerTime.Instance.Delay(0.05f, () =>
      {
        Shoot();
      });
    })
    ));
  }

  private IEnumerator ArmBack(float delay)
  {
    yield return new WaitForSeconds(delay);
    handState = HandState.DOWN;
  }

  public void Flip()
  {
    // Negates the x scale and keeps _charDirection in step, which AutoShoot reads.
    _charDirection *= -1;
    _goChar.transform.localScale = new Vector3(_goChar.transform.localScale.x * -1, _goChar.transform.localScale.y, _goChar.transform.localScale.z);
  }

  public override void Hit(BulletCallBack hitPlace, Spells spellID)
  {
    if (this.charState != CharState.IDLE)
    {
      return;
    }
    // Dead at once, so a second bullet in the same frame finds it no longer IDLE.
    this.charState = CharState.DEAD;
    // Only Head and Body hits reach Kill; any other place leaves the enemy DEAD without the death
    // animation or notification.
    StartCoroutine(DelayKill(0, hitPlace));
  }

  private IEnumerator DelayKill(float time, BulletCallBack hitPlace)
  {
    yield return new WaitForSeconds(time);
    if (hitPlace == BulletCallBack.Head)
    {
      Kill(hitPlace);
    }
    else if (hitPlace == BulletCallBack.Body)
    {
      Kill(hitPlace);
    }
  }

  public void Kill(BulletCallBack hitPlace)
  {
    this.charState = CharState.DEAD;

    this._itemWand.FadeOut();
    _itemStand.Hit();

    if (hitPlace == BulletCallBack.Head)
    {
      SetCharacterState(CharAnimationState.DeadHead);
    }
    else if (hitPlace == BulletCallBack.Body)
    {
      SetCharacterState(CharAnimationState.Dead);
    }

    SceneGame.Instance.CallBackEnemy("Hit", this);
  }

  /// <summary>
  /// v is the horizontal step for this call, added to the x that the stand then follows.
  /// </summary>
  public override void EnterFrame(float v)
  {
    if (this.charState != CharState.IDLE)
    {
      return;
    }
    if (this.handState == HandState.WAIT)
    {
      return;
    }

    _xValue += v;
    _itemStand.SetXValue(_xValue);
    Vector3 pos = new Vector3(_xValue, _itemStand.TargetPoint.y, _itemStand.TargetPoint.z);
    this.transform.position = pos;

    if (handState == HandState.UP)
    {
      armAngle = armAngle + (Time.deltaTime * armSpeed);
      if (armAngleMax <= armAngle)
      {
        this.armAngle = this.armAngleMax;
      }
      _trArm.localEulerAngles = new Vector3(0, 0, this.armAngle);
    }
    else if (handState == HandState.DOWN)
    {
      armAngle = armAngle - (Time.deltaTime * armSpeed * 2);
      // Reaching the minimum ends the lowering and returns the hand to the idle sway and the Idle
      // animation.
      if (armAngle <= this.armAngleMin)
      {
        this.armAngle = this.armAngleMin;
        this.handState = HandState.IDLE;
        SetCharacterState(CharAnimationState.Idle);
      }
      _trArm.localEulerAngles = new Vector3(0, 0, this.armAngle);
    }
    else if (this.handState == HandState.IDLE)
    {
      // The sway stays within ±1 degree, since a sine is used directly as degrees; _timeValue
      // grows by 10 per second.
      armAngle = Mathf.Sin(_timeValue);
      _trArm.localEulerAngles = new Vector3(0, 0, this.armAngle);

      _timeValue = _timeValue + (Time.deltaTime * 10);
    }
  }
}
