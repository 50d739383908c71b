/*
 * Shows the player's timed boosts as four icons and keeps them in step with the player data each
 * frame. Activate hides all icons, marks the permanent ones, then starts a coroutine that reveals
 * the active boosts one by one. At its end the coroutine sets _active, which lets Update tick the
 * player data, save boost values on a timer and show or hide each icon by its state. Opening the
 * shop panel clears _active until that panel's close callback sets it again, and Hide saves once
 * and stops everything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelBoosts : MonoBehaviour
{
	/// <summary>
	/// Gates Update: while false, no ticking, saving or icon syncing happens.
	/// </summary>
	private bool _active;

	public float saveTime;
	/// <summary>
	/// Seconds left until the next periodic save, reset to saveTime on Activate and after each
	/// save.
	/// </summary>
	private float _saveTimeValue;

	public GameObject GO_Content;

	public ItemBoost ItemBoost_X2;
	public ItemBoost ItemBoost_BigWand;
	public ItemBoost ItemBoost_Shield;
	public ItemBoost ItemBoost_PowerShot;

	private DataPlayer _dataPlayer;

	/// <summary>
	/// Kept so that Hide and the shop button can stop the reveal before it sets _active.
	/// </summary>
	private IEnumerator _coroutine;
	
	private void Start()
	{
		_dataPlayer = ManagerGame.Instance.Player;
	}
	
	public void Activate()
	{
		// Restarts the save countdown, so the first save comes a full saveTime after opening.
		_saveTimeValue = saveTime;
		
		GO_Content.SetActive(true);

		// Every icon starts hidden, and the reveal and then Update show only the boosts whose
		// state is ACTIVE.
		ItemBoost_X2.Hide();
		ItemBoost_BigWand.Hide();
		ItemBoost_Shield.Hide();
		ItemBoost_PowerShot.Hide();

		SetPermanents();
		
		_coroutine = ActivateInTurn();
		
		StartCoroutine(_coroutine);		
	}

	private void OnEnable()
	{
		CanvasPanels.OnPermanentBoostPurchased += OnPermanentBoostPurchased;
	}

	private void OnDisable()
	{
		CanvasPanels.OnPermanentBoostPurchased -= OnPermanentBoostPurchased;
	}
	
	private void OnPermanentBoostPurchased(DataBoost dataBoost)
	{
		SetPermanents();
	}
	
	public void SetPermanents()
	{
		// Activate or the purchase event can run before Start has fetched the player, so the
		// player is fetched here on demand.
		if (_dataPlayer == null)
		{
			_dataPlayer = ManagerGame.Instance.Player;
		}

		ItemBoost_X2.SetPermanent(_dataPlayer.dataBoostX2.IsPermanent);
		ItemBoost_BigWand.SetPermanent(_dataPlayer.dataBoostBigWand.IsPermanent);
		ItemBoost_Shield.SetPermanent(_dataPlayer.dataBoostShield.IsPermanent);
		ItemBoost_PowerShot.SetPermanent(_dataPlayer.dataBoostPowerShot.IsPermanent);
	}
	
	private IEnumerator ActivateInTurn()
	{
		// Runs one pass past the last boost, and that extra pass ends the reveal.
		for (int i = 0; i < _dataPlayer.arrayBoosts.Count+1; i++)
		{
			if (i == _dataPlayer.arrayBoosts.Count)
			{
				_active = true;
				// Calls Update at once, so the icons get their times in this frame rather than the
				// next.
				Update();
				
				_indexTest = 0;
				yield return null;
			}
			else
			{
				DataBoost dataBoost = _dataPlayer.arrayBoosts[i];
			
				if (dataBoost.State == BoostState.ACTIVE)
				{
					if (dataBoost.BoostID == Boosts.X2)
					{
						ItemBoost_X2.Active();
					}
					else if (dataBoost.BoostID == Boosts.BIGWAND)
					{
						ItemBoost_BigWand.Active();
					}
					else if (dataBoost.BoostID == Boosts.SHIELD)
					{
						ItemBoost_Shield.Active();
					}
					else if (dataBoost.BoostID == Boosts.POWERSHOT)
					{
						ItemBoost_PowerShot.Active();
					}

					// Active boosts appear 0.2 seconds apart. For example, with three boosts of
					// which two are active, the reveal takes about 0.4 seconds, plus one frame for
					// the inactive one and one for the final pass.
					yield return (new WaitForSeconds(0.2f));
				}
				else
				{
					yield return null;	
				}				
			}	
		}			
	}
	
	public void Hide()
	{
		// Saves once as the panel closes, since the periodic save in Update stops with _active.
		ManagerGame.Instance.Player.SaveBoostValues();
		// Stops a reveal still running, which would set _active again.
		if (_coroutine != null) StopCoroutine(_coroutine);
		_active = false;
		
		GO_Content.SetActive(false);
	}
	
	public void Trigger_ButtonClick_AddBoost()
	{
		// Pauses ticking and saving while the shop panel is open; CallBackBoost resumes it when
		// that panel closes, and Update then shows the icons that the stopped reveal left hidden.
		if (_coroutine != null) StopCoroutine(_coroutine);
		_active = false;
		
		var panelBoostsInGame = SceneGame.Instance.CreatePanelBoosts();
		panelBoostsInGame.CallBackBoost += CallBackBoost;
	}
	
	/// <summary>
	/// Only sets the flag, so the save countdown continues from where it paused.
	/// </summary>
	public void CallBackBoost()
	{
		_active = true;
	}
	
	public bool IsActive()
	{
		return _active;
	}

	private int _indexTest;
	public Boosts[] arrayTestBoosts;
	
	private void Update()
	{
		if (!_active)
		{
			return;
		}
		
		// Advances the player's boost data once per frame, and only while the panel is active.
		_dataPlayer.EnterFrame();
				
		_saveTimeValue -= Time.deltaTime;
		// With saveTime 5, values are saved about every five seconds of active time, and paused
		// time does not count.
		if (_saveTimeValue <= 0)
		{
			_saveTimeValue = saveTime;
			_dataPlayer.SaveBoostValues();
		}

		// Each block keeps one icon matching its boost. PASSIVE hides a shown icon, ACTIVE shows a
		// hidden one, any other state leaves it as it is, and a shown icon gets the remaining
		// time.
		if (_dataPlayer.dataBoostX2.State == BoostState.PASSIVE && ItemBoost_X2.gameObject.activeSelf)
		{
			ItemBoost_X2.Hide();
		}
		else if (_dataPlayer.dataBoostX2.State == BoostState.ACTIVE && !ItemBoost_X2.gameObject.activeSelf)
		{
			ItemBoost_X2.Active();
		}
		if (ItemBoost_X2.gameObject.activeSelf)
		{
			ItemBoost_X2.SetTime(_dataPlayer.dataBoostX2.CurrentTime);			
		}

		if (_dataPlayer.dataBoostBigWand.State == BoostState.PASSIVE && ItemBoost_BigWand.gameObject.activeSelf)
		{
			ItemBoost_BigWand.Hide();
		}
		else if (_dataPlayer.dataBoostBigWand.State == BoostState.ACTIVE && !ItemBoost_BigWand.gameObject.activeSelf)
		{
			ItemBoost_BigWand.Active();
		}
		if (ItemBoost_BigWand.gameObject.activeSelf)
		{
			ItemBoost_BigWand.SetTime(_dataPlayer.dataBoostBigWand.CurrentTime);
		}
		
		if (_dataPlayer.dataBoostShield.State == BoostState.PASSIVE && ItemBoost_Shield.gameObject.activeSelf)
		{
			ItemBoost_Shield.Hide();
		}
		else if (_dataPlayer.dataBoostShield.State == BoostState.ACTIVE && !ItemBoost_Shield.gameObject.activeSelf)
		{
			ItemBoost_Shield.Active();
		}
		if (ItemBoost_Shield.gameObject.activeSelf)
		{
			ItemBoost_Shield.SetTime(_dataPlayer.dataBoostShield.CurrentTime);
		}

		if (_dataPlayer.dataBoostPowerShot.State == BoostState.PASSIVE && ItemBoost_PowerShot.gameObject.activeSelf)
		{
			ItemBoost_PowerShot.Hide();
		}
		else if (_dataPlayer.dataBoostPowerShot.State == BoostState.ACTIVE && !ItemBoost_PowerShot.gameObject.activeSelf)
		{
			ItemBoost_PowerShot.Active();
		}
		if (ItemBoost_PowerShot.gameObject.activeSelf)
		{
			ItemBoost_PowerShot.SetTime(_dataPlayer.dataBoostPowerShot.CurrentTime);
		}
	}
}
