/*
 * Keeps a single shared popup manager and destroys the GameObject of any later duplicate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ManagerPopUps : MonoBehaviour
{
	public GameObject prefabPopUpOk;

	private static ManagerPopUps instance = null;
    public static ManagerPopUps Instance
    {
        get { return instance; }
    }

	void Awake () 
	{
	    if (instance != null && instance != this) 
	    {
	        // The whole GameObject goes, with every other component on it.
	        Destroy(this.gameObject);
	        return;
	    } 
	    else 
	    {
	        instance = this;
	    }
	}
}
