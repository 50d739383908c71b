/*
 * Shop panel for boosts that slides up from below the screen on Activate and fades out on Hide.
 * The close button first runs CallBackBoost so the opener can resume, and each coin change
 * refreshes the coin panel with its animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelBoostsInGame : MonoBehaviour
{
	public PanelCoinsInBoosts Panel_Coins;

	public CanvasGroup CG_Container;
	public RectTransform RT_Container;
	
	public Action CallBackBoost; 
	
	private void Awake()
	{
		CG_Container.gameObject.SetActive(false);
		// Moving both offsets down by one screen height places the whole container just below the
		// screen, ready to slide in.
		RT_Container.offsetMin = new Vector2(0, -ManagerParams.ScreenHeight);
		RT_Container.offsetMax = new Vector2(0, -ManagerParams.ScreenHeight);
	}
	
	private void OnEnable()
	{
		Shop.OnCoinsValueChanged += OnCoinsValueChanged;
	}

	private void OnDisable()
	{
		Shop.OnCoinsValueChanged -= OnCoinsValueChanged;
	}
	
	public void OnCoinsValueChanged(int value)
	{
		Panel_Coins.UpdateContent();
	}
	
	public void Activate()
	{
		ManagerSounds.PlayEffect("fx_slidein");
		
		CG_Container.gameObject.SetActive(true);
		
		CG_Container.alpha = 1f;
		RT_Container.offsetMin = new Vector2(0, -ManagerParams.ScreenHeight);
		RT_Container.offsetMax = new Vector2(0, -ManagerParams.ScreenHeight);
		
		// The value runs from 1 to 0 over 0.2 seconds. With a screen height of 1000, the container
		// sits 500 below its place halfway through and reaches 0 at the end.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.2f,
			"easetype", iTween.EaseType.linear,
			"onupdate", (Action<float>)( newValue =>
			{
				RT_Container.offsetMin = new Vector2(0, -ManagerParams.ScreenHeight * newValue);
				RT_Container.offsetMax = new Vector2(0, -ManagerParams.ScreenHeight * newValue);
			}),
			"onComplete", (Action)( () =>
			{
				
			})
		));		
	}
	
	public void Hide()
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.2f,
			"easetype", iTween.EaseType.linear,
			"onupdate", (Action<float>)( newValue =>
			{
				CG_Container.alpha = newValue;
			}),
			"onComplete", (Action)( () =>
			{
				// Only alpha fades here, and the offsets stay raised until Activate moves them
				// back down.
				CG_Container.gameObject.SetActive(false);
			})
		));		
	}
	
	public void Trigger_ButtonClick_Close()
	{
		if (CallBackBoost != null)
		{
			CallBackBoost();
		}
		
		Hide();
	}
}
