/*
 * Tab bar button that shows its scene name in upper case on two labels and switches between a
 * normal and a selected look; PanelTab calls Active and Passive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonTab : MonoBehaviour
{
	//EDITOR
	public AppScene sceneID;
    public NotificationItem notificationItem;
	public GameObject GO_Container;
	
	public Image Image_SelectedBackground;
	public Image Image_Icon;

	public Text Text_Name;
	public Text Text_NameSelected;

    /// <summary>
    /// Container scale when selected, reached over scaleTime seconds; Passive scales back to 1.
    /// </summary>
    public float scaleValue = 1.15f;
    public float scaleTime = 0.2f;

	void Start () 
    {
		string name = sceneID.ToString().ToUpper();
        Text_Name.text = (name);
        Text_NameSelected.text = (name);
    }

    public void Active()
    {
        iTween.ScaleTo(GO_Container, new Vector3(scaleValue, scaleValue, scaleValue), scaleTime);
        Image_SelectedBackground.enabled = true;
        // Only one of the two labels is visible at a time.
        Text_Name.gameObject.SetActive(false);
        Text_NameSelected.gameObject.SetActive(true);
    }

    public void Passive()
    {
        iTween.ScaleTo(GO_Container, new Vector3(1, 1, 1), scaleTime);
        Image_SelectedBackground.enabled = false;
        Text_Name.gameObject.SetActive(true);
        Text_NameSelected.gameObject.SetActive(false);
    }
}
