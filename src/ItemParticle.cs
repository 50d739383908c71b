/*
 * Drives a group of particle systems, on this object and its direct children, through ACTIVE,
 * REMOVING and PASSIVE states. TriggerAction shows and plays them; StartRemove stops emission so
 * live particles finish, and Update hides the object once removeTime has elapsed. With a positive
 * lifeTime an active effect starts removing by itself; e.g. lifeTime 2 and removeTime 1 hide it
 * about 3 seconds after the trigger.
 */
using System.Collections.Generic;
using UnityEngine;



public class ItemParticle : MonoBehaviour
{
  public ParticleState bulletState = ParticleState.PASSIVE;
  public float removeTime;
  /// <summary>
  /// -1, or any value not above zero, turns off the automatic removal in Update.
  /// </summary>
  public float lifeTime = -1;

  [SerializeField]
  private float _timeValue;
  private List<ParticleSystem> _arrayParticleSystems;

  private void Awake()
  {
    Init();
  }

  public void Init()
  {
    _arrayParticleSystems = new List<ParticleSystem>();
    if (this.gameObject.GetComponent<ParticleSystem>() != null)
    {
      _arrayParticleSystems.Add(this.gameObject.GetComponent<ParticleSystem>());
    }
    // Iterating a Transform visits only direct children, so deeper systems are not collected.
    foreach (Transform child in this.gameObject.transform)
    {
      if (child.GetComponent<ParticleSystem>() != null)
      {
        _arrayParticleSystems.Add(child.GetComponent<ParticleSystem>());
      }
    }
  }

  public void DisablePS()
  {
    this.bulletState = ParticleState.PASSIVE;
    // This object is hidden only when it has its own ParticleSystem; its children are always
    // hidden.
    if (this.gameObject.GetComponent<ParticleSystem>() != null)
    {
      this.gameObject.SetActive(false);
    }
    foreach (Transform child in this.gameObject.transform)
    {
      child.gameObject.SetActive(false);
    }
  }

  public void TriggerAction(float angle = 0)
  {
    this.gameObject.SetActive(true);

    this.bulletState = ParticleState.ACTIVE;
    if (this.gameObject.GetComponent<ParticleSystem>() != null)
    {
      this.gameObject.GetComponent<ParticleSystem>().Play();
    }
    foreach (Transform child in this.gameObject.transform)
    {
      child.gameObject.SetActive(true);
      if (child.gameObject.GetComponent<ParticleSystem>() != null)
      {
        child.gameObject.GetComponent<ParticleSystem>().Play();
      }
    }

    _timeValue = lifeTime;
  }

  public void StartRemove()
  {
    this.bulletState = ParticleState.REMOVING;
    if (this.gameObject.GetComponent<ParticleSystem>() != null)
    {
      // StopEmitting lets existing particles live out their lifetime instead of clearing them.
      this.gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
    }
    foreach (Transform child in this.gameObject.transform)
    {
      if (child.GetComponent<ParticleSystem>() != null)
      {
        child.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
      }
    }

    _timeValue = removeTime;
  }

  private void Update()
  {
    if (bulletState == ParticleState.REMOVING)
    {
      _timeValue = _timeValue - Time.deltaTime;
      // A removeTime of zero or less hides the object on the next Update.
      if (_timeValue <= 0)
      {
        bulletState = ParticleState.PASSIVE;
        this.gameObject.SetActive(false);
      }
    }
    else if (bulletState == ParticleState.ACTIVE)
    {
      if (0 < _timeValue)
      {
        _timeValue = _timeValue - Time.deltaTime;
        if (_timeValue <= 0)
        {
          StartRemove();
        }
      }
    }
  }
}
