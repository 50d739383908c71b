/*
 * Displays a chest and plays the animation that carries it to a target, after which the object
 * destroys itself. A chest is placed either at a world x on the shared ManagerParams.YValue line
 * or at a local position; either award method then scales it up while moving to a centre point,
 * shrinks it while moving to positionTo, refreshes the chest counter and calls the stored finish
 * callback. Clear runs before that callback, so the callback receives an object already scheduled
 * for destruction.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemChestToTake : MonoBehaviour
{
  public DataTower dataTower;
  public SpriteRenderer spriteRenderer;

  private float _xValue;
  private bool _hasChest;
  private Action<ItemChestToTake> _callBackFinish;

  /// <summary>
  /// As an iterator this assigns the callback only when enumerated, for example by StartCoroutine,
  /// and then waits one frame.
  /// </summary>
  public IEnumerator SetCallback(Action<ItemChestToTake> callBackFinish)
  {
    _callBackFinish = callBackFinish;
    yield return null;
  }

  public void RemoveCallBack()
  {
    _callBackFinish = null;
  }

  public void SetChest(DataTower dataTower, float xValue)
  {
    this.dataTower = dataTower;
    this.spriteRenderer.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(this.dataTower.ChestID));
    _xValue = xValue;
    this.transform.position = new Vector3(_xValue, ManagerParams.YValue, 0);
    _hasChest = true;
  }

  public void SetChest(Chests chestID, Vector3 positionFrom)
  {
    this.spriteRenderer.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chestID));
    // The sprite child is lowered by 0.6 so the chest image sits below the object's local
    // position.
    this.spriteRenderer.transform.localPosition = new Vector3(0, -0.6f, 0);
    this.transform.localPosition = positionFrom;
    _hasChest = true;
  }

  public void AnimateAwardTask(Vector3 positionTo)
  {
    // HasChest turns false as soon as the animation starts, not when it ends.
    _hasChest = false;

    iTween.Stop(gameObject);

    iTween.ScaleTo(gameObject, iTween.Hash(
    "scale", new Vector3(2f, 2f, 1f),
    "time", 0.35,
    "easetype", iTween.EaseType.linear
    ));

    // Heads for the parent's local origin, while AnimateAward heads for the camera position in
    // world space.
    iTween.MoveTo(gameObject, iTween.Hash(
    "x", 0f,
    "y", 0f,
    "time", 0.6f,
    "islocal", true,
    "onComplete", new Action(() =>
    {
      iTween.Stop(gameObject);
      iTween.ScaleTo(gameObject, iTween.Hash(
      "scale", new Vector3(0.4f, 0.4f, 1),
      "time", 0.6,
      "easetype", iTween.EaseType.linear
      ));
      iTween.MoveTo(gameObject, iTween.Hash(
      "x", positionTo.x,
      "y", positionTo.y,
      "time", 0.6f,
      "islocal", true,
      "onComplete", new Action(() =>
      {
        PanelChestsButton.Instance.UpdateChestCount();

        // Copied first because Clear nulls the field; the callback still receives this component
        // after Destroy was requested.
        Action<ItemChestToTake> callBackFinish = _callBackFinish;
        Clear();

        if (callBackFinish != null)
        {
          callBackFinish.Invoke(this);
        }
      })
      ));
    })
    ));
  }

  public void AnimateAward(Vector3 positionTo)
  {
    ManagerSounds.PlayEffect("fx_success2");
    _hasChest = false;

    iTween.Stop(gameObject);

    iTween.ScaleTo(gameObject, iTween.Hash(
    "scale", new Vector3(2f, 2f, 1f),
    "time", 0.35,
    "easetype", iTween.EaseType.linear
    ));

    iTween.MoveTo(gameObject, iTween.Hash(
    "x", Camera.main.transform.position.x,
    "y", Camera.main.transform.position.y,
    "time", 0.6f,
    "onComplete", new Action(() =>
    {
      iTween.Stop(gameObject);
      iTween.ScaleTo(gameObject, iTween.Hash(
      "scale", new Vector3(0.4f, 0.4f, 1),
      "time", 0.6,
      "easetype", iTween.EaseType.linear
      ));
      iTween.MoveTo(gameObject, iTween.Hash(
      "x", positionTo.x,
      "y", positionTo.y,
      "time", 0.6f,
      "onComplete", new Action(() =>
      {
        PanelChestsButton.Instance.UpdateChestCount();

        Action<ItemChestToTake> callBackFinish = _callBackFinish;
        Clear();

        if (callBackFinish != null)
        {
          callBackFinish.Invoke(this);
        }
      })
      ));
    })
    ));
  }

  public bool HasChest
  {
    get
    {
      return _hasChest;
    }
  }

  public void Clear()
  {
    _callBackFinish = null;
    dataTower = null;
    _hasChest = false;
    Destroy(gameObject);
  }
}
