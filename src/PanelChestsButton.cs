/*
 * Drives the chest button from the player's count of won chests. ToGame disables the button and
 * hides its active back. ToFinish writes the count and, when it is above zero, enables the button
 * and starts a looping pulse on the active back. While enabled, the panel repeats that finish
 * setup on each chest-count callback, and UpdateChestCount separately pulses the icon and swaps
 * its sprite to the latest chest when the count changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelChestsButton : MonoBehaviour
{
	public Button button;
	
	public GameObject Back_Passive;
	public GameObject Back_Active;
	
	public Text Text_Chests;
	
	public GameObject GO_Icon;
	
	/// <summary>
	/// Last count seen by UpdateChestCount, where -1 means none seen yet, so the first nonzero
	/// count is only recorded.
	/// </summary>
	private int _lastCount;

	private static PanelChestsButton _instance;
	public static PanelChestsButton Instance
	{
		get { return _instance; }
	}
	
	private string _scene;
	
	private void Awake()
	{
		// Each Awake overwrites the static field, so Instance returns the most recently woken
		// button.
		_instance = this;
		_lastCount = -1;
	}

	private void OnEnable()
	{
		ManagerGame.CallBackUpdateChestCount += CallBackUpdateChestCount;
		// Runs once on enable so the text and back match the current count without waiting for the
		// next callback.
		CallBackUpdateChestCount();
	}
	
	private void OnDisable()
	{
		ManagerGame.CallBackUpdateChestCount -= CallBackUpdateChestCount;
	}

	private void CallBackUpdateChestCount()
	{ 
		// Until ToGame or ToFinish sets _scene, neither branch runs, and in the game scene the
		// callback changes nothing.
		if (_scene == "Game")
		{
			
		}
		else if (_scene == "Finish")
		{
			int count = ManagerGame.Instance.Player.GetWonChestsCount();
			Text_Chests.text = count + "x";
			
			if (0 < count)
			{
				button.interactable = true;
				Back_Passive.SetActive(false);
				
				// Stopping first means a repeated callback restarts the loop instead of adding a
				// second one.
				iTween.Stop(Back_Active);
				Back_Active.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				Back_Active.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				// A ping-pong loop scales the back between 0.8 and 1.05, taking 0.65 seconds each
				// way, until it is stopped.
				iTween.ValueTo(Back_Active, iTween.Hash(
					"from", 0.8f,
					"to", 1.05f,
					"time", 0.65f,
					"easetype", iTween.EaseType.linear,
					"looptype", iTween.LoopType.pingPong,
					"onupdate", (Action<float>)( newValue =>
					{							
						Back_Active.transform.localScale = new Vector3(newValue, newValue, 1f);
					}),
					"onComplete", (Action)( () =>
					{
						
					})
				));
			}
			else
			{
				button.interactable = false;
				
				Back_Active.transform.localScale = new Vector3(1f, 1f, 1f);
				Back_Passive.SetActive(true);
					
				iTween.Stop(Back_Active);
				// Alpha zero keeps the active back in place but invisible.
				Back_Active.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}

	public void UpdateChestCount()
	{
		int count = ManagerGame.Instance.Player.GetWonChestsCount();
		Text_Chests.text = count + "x";

		if (count == 0)
		{
			// With no chests, the icon is set to its resting scale of 20 and no pulse runs.
			GO_Icon.transform.localScale = new Vector3(20f, 20f, 1f);
			
			return;
		}
		if (_lastCount == count)
		{
			return;
		}
		if (_lastCount == -1)
		{
			_lastCount = count;
			return;
		}
		_lastCount = count;
		
		iTween.ValueTo(GO_Icon, iTween.Hash(
			"from", 0f,
			"to", 1f,
			"time", 0.2f,
			"easetype", iTween.EaseType.linear,
			"onupdate", (Action<float>)( newValue =>
			{		
				// The factor goes from 1 to 1.4, giving an x and y scale of 20 to 28 over 0.2
				// seconds, then back down over another 0.2 seconds.
				float scale = 1f + 0.4f * newValue;
				GO_Icon.transform.localScale = new Vector3(20f * scale, 20f * scale, scale);
			}),
			"onComplete", (Action)( () =>
			{				
				// Last chest
				DataWonChest lastChest = ManagerGame.Instance.Player.GetLastChest();
				// The sprite changes at the peak of the pulse, using the index that ManagerGame
				// gives for the last chest's ID.
				GO_Icon.GetComponent<Image>().sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(lastChest.ChestID));
					
				iTween.ValueTo(GO_Icon, iTween.Hash(
					"from", 1f,
					"to", 0f,
					"time", 0.2f,
					"easetype", iTween.EaseType.linear,
					"onupdate", (Action<float>)( newValue =>
					{		
						float scale = 1f + 0.4f * newValue;
						GO_Icon.transform.localScale = new Vector3(20f * scale, 20f * scale, scale);
					}),
					"onComplete", (Action)( () =>
					{										
					})
				));				
			})
		));		
	}
	
	public void Trigger_ButtonOver()
	{
		// Hovering freezes the pulse at normal size, and it starts again only when ToFinish or the
		// count callback runs.
		iTween.Stop(Back_Active);
		Back_Active.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void ToGame()
	{
		_scene = "Game";
		
		button.interactable = false;
		Back_Passive.SetActive(true);
					
		iTween.Stop(Back_Active);
		Back_Active.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		Back_Active.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public void ToFinish()
	{
		_scene = "Finish";
		
		int count = ManagerGame.Instance.Player.GetWonChestsCount();
		Text_Chests.text = count + "x";
			
		if (0 < count)
		{
			button.interactable = true;
			Back_Passive.SetActive(false);
				
			iTween.Stop(Back_Active);
			Back_Active.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			Back_Active.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			iTween.ValueTo(Back_Active, iTween.Hash(
				"from", 0.8f,
				"to", 1.05f,
				"time", 0.65f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.pingPong,
				"onupdate", (Action<float>)( newValue =>
				{							
					Back_Active.transform.localScale = new Vector3(newValue, newValue, 1f);
				}),
				"onComplete", (Action)( () =>
				{
						
				})
			));
		}
		else
		{
			button.interactable = false;
				
			Back_Active.transform.localScale = new Vector3(1f, 1f, 1f);
			Back_Passive.SetActive(true);
					
			iTween.Stop(Back_Active);
			Back_Active.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
	}

	public void Trigger_ButtonClick_OpenChest()
	{
		CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
	}
}
