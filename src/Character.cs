/*
 * Base class for on-screen characters. It holds the shared references: animator, stand, wand and
 * spell items, facing direction and an X value. Subclasses override the empty virtual hooks
 * Activate, Hit and EnterFrame. SetCharacterState is the single entry point for animation changes.
 * It dispatches to one behaviour method per state, and each of those fires the matching Animator
 * trigger when an animator is present.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public Chars charID;

    public CharState charState;

    protected WandState _wandState;

    protected float _charDirection;

    protected GameObject _goChar;


    protected Animator _animator;

    public CharAnimationState currentState;
    protected ItemStand _itemStand;

    public ItemWand _itemWand;
    public ItemSpell _itemSpell;

    protected float _xValue;

    public virtual void Activate(Vector3 position, Chars charID, Wands wandID, Spells spellID, ItemStand itemStand)
    {
    }

    /// <summary>
    /// The state is stored even when there is no wand, and it is forwarded only if one is attached.
    /// </summary>
    public void SetWandState( WandState wandState )
    {
        _wandState = wandState;
        if (_itemWand)
        {
            _itemWand.SetState(_wandState);
        }
    }

    public virtual void Hit(BulletCallBack hitPlace, Spells spellID)
    {
    }

    public virtual void SetCharacterState(CharAnimationState newState)
    {
        // Asking for the current state again returns early, so the same trigger is not fired twice
        // in a row.
        if (currentState == newState)
            return;

        currentState = newState;

        switch (currentState)
        {
            case CharAnimationState.Idle:
                IdleBehaviour();
                break;
            case CharAnimationState.Walk:
                WalkBehaviour();
                break;
            case CharAnimationState.Shoot:
                ShootBehaviour();
                break;
            case CharAnimationState.Dead:
                DeadBehaviour();
                break;
            case CharAnimationState.DeadHead:
                DeadHeadBehaviour();
                break;
            // States without a case are recorded in currentState but start no animation.
            default:
                break;
        }
    }

    public virtual void SetStand(ItemStand itemStand)
    {
        _itemStand = itemStand;

        if (_itemStand.standType == StandType.Stand)
        {
            // The stand's scale is multiplied, not set. A CharDirection of -1 mirrors it, and
            // calling SetStand again on the same stand multiplies by CharDirection again.
            _itemStand.transform.localScale = _itemStand.transform.localScale * CharDirection;
        }
    }

    public virtual void RemoveStand()
    {
        if (_itemStand != null)
        {
            // Destroys the whole stand object, not just the reference. Calling this a second time
            // does nothing, because the field is cleared.
            Destroy(_itemStand.gameObject);
            _itemStand = null;
        }
    }

    public float CharDirection
    {
        get { return _charDirection; }
    }

    public float XValue
    {
        get { return _xValue; }
    }

    public virtual void EnterFrame( float v)
    {
    }

    #region behaviour
    protected virtual void IdleBehaviour()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Idle");
        }
    }

    protected virtual void WalkBehaviour()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Walk");
        }
    }

    protected virtual void ShootBehaviour()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Shoot");
        }
    }

    protected virtual void DeadBehaviour()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Die");
        }
    }

    protected virtual void DeadHeadBehaviour()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Die_Head");
        }
    }
    #endregion
}
