/*
 * Moves a pooled projectile along its flight path and turns trigger contacts into a single result
 * reported through callBackBullet. Activate resets position, velocity, tag and state and fires the
 * shoot and trail particles; Update then moves the bullet each frame while its state is ACTIVE.
 * The first qualifying contact, or leaving the camera view, switches the state to PASSIVE, stops
 * the trail, may play an impact particle and invokes callBackBullet with the outcome and this
 * bullet. Enemy bullets fly straight and stop at shields; player bullets fall under gravity and
 * stop at walls.
 */
using System;
using UnityEngine;

public class ItemBullet : MonoBehaviour
{
  /// <summary>
  /// Invoked on every outcome without a null check, so the owner must assign it before the bullet
  /// can collide or leave the screen.
  /// </summary>
  public Action<BulletCallBack, ItemBullet> callBackBullet;
  /// <summary>
  /// Compared with the struck Character's charID; Activate does not reset it, so it keeps the last
  /// value passed to SetCharID.
  /// </summary>
  private Chars _charID;
  private Spells _spellID;
    
  /// <summary>
  /// Vertical velocity lost per second by player bullets only; static, so a change affects every
  /// bullet.
  /// </summary>
  public static float GRAVITY = 3.5f;

  public ItemParticle reffParticleShoot;
  public ItemParticle reffParticleTrail;
  public ItemParticle reffParticleHitWall;
  public ItemParticle reffParticleHitChar;
  public ItemParticle reffParticleHitBonus;
  private float angle;
  private float _xValue;
  private float _yValue;
  private float _velocityX;
  private float _velocityY;
  private float _prevXValue;
  private float _prevYValue;
  private float _angleBullet;
  private bool _enemyBullet;
  private Vector3 _vec3;
  private BulletState _state = BulletState.PASSIVE;
  private BulletCallBack _hitObject;

  private void Awake()
  {
    this.gameObject.SetActive(false);
  }

  public void Activate(float angle, float power, Vector3 vec3, Spells spellID, bool enemyBullet = false)
  {
    this.gameObject.SetActive(true);
    this.EnableVisual(true);

    this.reffParticleTrail.TriggerAction();
    this.gameObject.GetComponent<CircleCollider2D>().enabled = true;

    _spellID = spellID;

    _enemyBullet = enemyBullet;
    if (_enemyBullet)
    {
      this.gameObject.tag = "bullet_enemy";
    }
    else
    {
      this.gameObject.tag = "bullet_player";
    }

    // Calcular la velocidad en X e Y
    _velocityX = Mathf.Cos(angle * 3.14f / 180) * power;
    _velocityY = Mathf.Sin(angle * 3.14f / 180) * power;

    _vec3 = vec3;
    _xValue = _vec3.x;
    _yValue = _vec3.y;
    // The previous position starts equal to the spawn point, so the first Update derives the
    // heading from a real step of this flight.
    _prevXValue = _xValue;
    _prevYValue = _yValue;
    this.transform.position = _vec3;
    this.transform.eulerAngles = new Vector3(0, 0, angle);

    _state = BulletState.ACTIVE;
    _hitObject = BulletCallBack.NONE;

    reffParticleShoot.transform.position = vec3;
    reffParticleShoot.TriggerAction(angle);
  }

  public BulletState State
  {
    get
    {
      return _state;
    }
  }

  public BulletCallBack HitObject
  {
    get
    {
      return _hitObject;
    }
  }

  public void SetCharID(Chars charID)
  {
    _charID = charID;
  }

  private bool CanHit(GameObject collisionItem)
  {
    // The tag set in Activate decides which side may be struck; the Character is looked up two
    // transforms above the collider, and a collider without one is rejected.
    if (this.gameObject.tag == "bullet_enemy")
    {
      GameObject goCharacter = collisionItem.transform.parent.parent.gameObject;
      Character charContainer = goCharacter.GetComponent<Character>();
      if (charContainer == null)
      {
        return false;
      }
      if (charContainer is ItemEnemy)
      {
        return false;
      }
    }
    else if (this.gameObject.tag == "bullet_player")
    {
      GameObject goCharacter = collisionItem.transform.parent.parent.gameObject;
      Character charContainer = goCharacter.GetComponent<Character>();
      if (charContainer == null || charContainer is ItemPlayer)
      {
        return false;
      }      
    }
    return true;
  }

  private void OnTriggerEnter2D(Collider2D collision)
  {
    // Contacts after the bullet went PASSIVE are dropped, so each flight reports one outcome.
    if (_state != BulletState.ACTIVE)
    {
      return;
    }

    // Only enemy bullets are stopped by a shield; player bullets pass through it.
    if (collision.tag == "Shield" && _enemyBullet == true)
    {
      EnableVisual(false);
      _state = BulletState.PASSIVE;

      reffParticleTrail.StartRemove();
      this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

      _hitObject = BulletCallBack.Shield;
      reffParticleHitWall.TriggerAction();
      ManagerSounds.PlayEffect("fx_shielddefended");

      callBackBullet(BulletCallBack.Shield, this);
    }
    else if (collision.tag == "Wall" && _enemyBullet != true)
    {
      EnableVisual(false);
      _state = BulletState.PASSIVE;

      reffParticleTrail.StartRemove();
      this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

      _hitObject = BulletCallBack.Wall;
      reffParticleHitWall.TriggerAction();
      
      callBackBullet(BulletCallBack.Wall, this);
    }
    else if (collision.tag == "Body")
    {
      GameObject goCharacter = collision.gameObject.transform.parent.parent.gameObject;
      Character charContainer = goCharacter.GetComponent<Character>();
      // A bullet never hits the character whose id was set through SetCharID, so a shooter can't
      // hit itself.
      if (_charID == charContainer.charID)
      {
        return;
      }
      EnableVisual(false);
      _state = BulletState.PASSIVE;

      reffParticleTrail.StartRemove();
      

      // A target that is not IDLE, such as one already dead, still consumes the bullet but gets no
      // hit and is reported as NONE.
      if (charContainer.charState == CharState.IDLE)
      {
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

        _hitObject = BulletCallBack.Body;
        charContainer.Hit(_hitObject, _spellID);
        Hit();

        callBackBullet(_hitObject, this);
      }
      else
      {
        callBackBullet(BulletCallBack.NONE, this);
      }
    }
    else if (collision.tag == "Head")
    {
      GameObject goCharacter = collision.gameObject.transform.parent.parent.gameObject;
      Character charContainer = goCharacter.GetComponent<Character>();
      if (_charID == charContainer.charID)
      {
        return;
      }

      EnableVisual(false);
      _state = BulletState.PASSIVE;

      reffParticleTrail.StartRemove();

      if (charContainer.charState == CharState.IDLE)
      {
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

        _hitObject = BulletCallBack.Head;
        charContainer.Hit(_hitObject, _spellID);
        
        // The hit-character particle plays only for enemy bullets; a player's head hit reports
        // Head without it.
        if (_enemyBullet)
        {
          Hit();

          callBackBullet(_hitObject, this);
        }
        else
        {
          callBackBullet(_hitObject, this);
        }
      }
      else
      {
        callBackBullet(BulletCallBack.NONE, this);
      }
    }
  }

  public void Hit()
  {
    reffParticleHitChar.TriggerAction();
  }

  public void HitBonus()
  {
    reffParticleHitBonus.TriggerAction();
  }

  public void EnableVisual(bool bl)
  {
    // Hiding also disables the Collider2D, so an invisible bullet cannot trigger again.
    if (this.GetComponent<SpriteRenderer>() != null)
    {
      this.GetComponent<SpriteRenderer>().enabled = bl;
    }
    if (this.GetComponent<Collider2D>() != null)
    {
      this.GetComponent<Collider2D>().enabled = bl;
    }
  }

  private void Update()
  {
    if (_state != BulletState.ACTIVE)
    {
      return;
    }

    if (_enemyBullet == false)
    {
      // Example: velocityY 2, GRAVITY 3.5 and deltaTime 0.02 give 1.93; the 1.9 scale below then
      // moves the bullet up by 1.93 * 0.038, about 0.073.
      _velocityY -= GRAVITY * Time.deltaTime;
    }
    float deltaTime = Time.deltaTime * 1.9f;
    _xValue = _xValue + (_velocityX * deltaTime);
    _yValue = _yValue + (_velocityY * deltaTime);

    float xValue = _xValue - _prevXValue;
    float yValue = _yValue - _prevYValue;
    // The heading comes from this frame's displacement, so the sprite turns to follow the arc.
    _angleBullet = (Mathf.Atan2(yValue, xValue) * 180f) / Mathf.PI;

    _prevXValue = _xValue;
    _prevYValue = _yValue;

    this.transform.position = new Vector3(_xValue, _yValue, _vec3.z);
    this.transform.eulerAngles = new Vector3(0, 0, _angleBullet);

    Vector3 vec3 = Camera.main.WorldToViewportPoint(this.transform.position);

    float valuelimit = 0.1f;
    // Viewport coordinates run 0 to 1 across the screen; with the 0.1 margin an x of 1.05 keeps
    // flying while 1.12 reports Out.
    if (vec3.x < -valuelimit || vec3.y < -valuelimit || 1+valuelimit < vec3.x || 1 + valuelimit < vec3.y)
    {
      EnableVisual(false);
      _state = BulletState.PASSIVE;

      reffParticleTrail.StartRemove();
      reffParticleHitChar.TriggerAction(_angleBullet);

      callBackBullet(BulletCallBack.Out, this);
    }
  }
}
