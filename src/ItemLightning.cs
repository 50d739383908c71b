/*
 * Keeps one lightning effect, created from a Resources prefab on first use and then reused: each
 * ActivateStatic moves it to the given position and shows it, and an animation event hides it
 * again.
 */
using UnityEngine;

public class ItemLightning : MonoBehaviour
{
  private static ItemLightning _instance = null;
  private Vector3 _position;
  public static ItemLightning Instance
  {
    get
    {
      return _instance;
    }
  }

  public static void ActivateStatic(Vector3 position)
  {
    if (_instance == null)
    {
      GameObject goPrefab = (GameObject)Resources.Load("Spells/Prefabs/Item_Lightning");
      GameObject goItem = Instantiate(goPrefab);
      _instance = goItem.GetComponent<ItemLightning>();
      // The new object applies this position in Start, after this call returns.
      _instance._position = position;
    }
    else
    {
      _instance._position = position;
      _instance.ActivateStart();
    }
  }

  private void Awake()
  {
  }

  // Use this for initialization
  void Start()
  {
    ActivateStart();
  }

  public void ActivateStart()
  {
    this.gameObject.SetActive(true);

    this.transform.position = _position;
  }

  public void Trigger_Animation_Finish()
  {
    // Deactivate from Animator
    this.gameObject.SetActive(false);
  }
}
