using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene panel for the boosts menu; adds nothing to SceneBase.
/// </summary>
public class PanelBoostsMenu : SceneBase 
{
	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
