/*
 * Base for UI views: shows or hides GO_Content and switches interactable on every button in
 * arrayButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#region Class: ViewBase
public class ViewBase : MonoBehaviour
{
	public GameObject GO_Content;															// Content
	public List<Button> arrayButtons;

	protected virtual void Init() { }

	// Enabling / disabling
	#region Enabling / disabling
	public virtual void ViewEnable() { GO_Content.SetActive(true); }		// Enabling content
	public virtual void ViewDisable() { GO_Content.SetActive(false); }		// Disabling content

	public void EnableButtons(bool on) { for (int i = 0; i < arrayButtons.Count; i++) arrayButtons[i].interactable = on; }

	/// <summary>
	/// Creates the list on first use; objects without a Button are ignored, and the same button can
	/// be added twice.
	/// </summary>
	public void AddButtonToList(GameObject go)
	{
		if (arrayButtons == null) arrayButtons = new List<Button>();

		if (go.GetComponent<Button>() != null) arrayButtons.Add(go.GetComponent<Button>());
	}
	#endregion
}
#endregion
