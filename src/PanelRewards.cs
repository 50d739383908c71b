/*
 * Shows the reward list as a single panel and pays coins when the player comes back from an action
 * a row opens. The static LoadRewards must run before the panel is created, because Awake calls
 * LoadRows, which reads dataRewards. A row click records a timestamp and opens the row's URL or a
 * share intent. When the app resumes, OnApplicationPause compares the elapsed time with the row's
 * param, and ReceiveReward adds coins once and marks the row done; _currentRowReward and
 * _timeStamp carry the pending click between these handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

public class PanelRewards : MonoBehaviour
{
    //! Static

	/** Managers */
	public static DataRewards dataRewards = null;

	/** Load Rewards*/
	public static void LoadRewards()
	{
		dataRewards = new DataRewards();
		dataRewards.LoadData();
	}
	

	//! Members 

	/** Collections */
	public List<RowReward> arrayRowReward;
	/// <summary>
	/// Searched by sprite name in GetSprite, so each sprite name must equal a RewardIcons member
	/// name.
	/// </summary>
	public List<Sprite> arrayIcons;
    
	// References
	public Transform Content;
    public GameObject prefabRow;

	/** Identity */
    private RowReward _currentRowReward;
	/// <summary>
	/// Zero means no click is waiting for the app to resume; any other value is the time recorded
	/// at the click.
	/// </summary>
	private int _timeStamp;

	private static PanelRewards _instance;


	//! Singleton

	/** Instance */
	public static PanelRewards Instance
    {
        get 
        {
            // The first access instantiates the prefab, whose Awake registers itself; later
            // accesses reactivate the panel that Hide switched off.
            if (_instance == null) 
			{
				// Instantiate prefab
				GameObject prefab = (GameObject)Resources.Load("Canvas_Rewards");
				GameObject go = Instantiate(prefab);
				_instance = go.GetComponent<PanelRewards>();
			}
			else 
			{
				_instance.Activate();
			}
            return _instance;
        }
    }

	/** Awake */
	void Awake()
	{
		// If an instance exist then destroy (only allow one instance)
		if (_instance != null && _instance != this)
		{ 
			Destroy(gameObject);
			return;
		}

		_instance = this;


		//
		_timeStamp = 0;

		// Iniitalize canvas
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		GetComponent<Canvas>().worldCamera = Camera.main;
		GetComponent<Canvas>().sortingLayerName = "UI";
		GetComponent<Canvas>().sortingOrder = 100;
		

		// load data rows
		LoadRows();	
	}


	/** Activate instance */
	public void Activate()
	{
		if (this.gameObject != null) 
		{
			this.gameObject.SetActive(true);
		}
	}

	/** Hides the object */
	public void Hide()
	{
        gameObject.SetActive(false);
	}


	//! Events
    
	/** Trigger: ButtonClick_Close */
	public void Trigger_ButtonClick_Close()
	{
		Hide();
	}

	/** Trigger: Reward row clicked */
	public void Trigger_ButtonClick_Reward(int index)
	{
		// index is a position in arrayRowReward, which leaves out RATE rows, so it does not match
		// the index in dataRewards.
		_currentRowReward = arrayRowReward[index];
		// Cleared first so a row whose type matches no branch leaves nothing pending and the next
		// resume pays nothing.
		_timeStamp = 0;
		
		if (_currentRowReward.dataRow.rewardType == RewardType.WEBSITE)
		{
			_timeStamp = Common.TimeCurrent();

			Application.OpenURL(_currentRowReward.dataRow.url);
		}
		else if (_currentRowReward.dataRow.rewardType == RewardType.RATE)
		{
			_timeStamp = Common.TimeCurrent();

			Application.OpenURL(_currentRowReward.dataRow.url);
		}
		else if (_currentRowReward.dataRow.rewardType == RewardType.SHARE_FACEBOOK)
		{
			_timeStamp = Common.TimeCurrent();
			
			ShareFacebook(_currentRowReward.dataRow.data, _currentRowReward.dataRow.url);
		}
		else if (_currentRowReward.dataRow.rewardType == RewardType.SHARE_TWITTER)
		{
			_timeStamp = Common.TimeCurrent();

			ShareTwitter(_currentRowReward.dataRow.data, _currentRowReward.dataRow.url);
		}

	}


	//! Asisstance

	/** Load Rows */
	public void LoadRows()
	{
		arrayRowReward = new List<RowReward>(); 

		GameObject rowObject;
		RowReward rowReward;

		// RATE rows get no visible row.
		foreach (DataRewardRow dataRow in dataRewards.arrayDataRewardRow)
		{
            // Exclude rate
            if (dataRow.rewardType == RewardType.RATE) continue;

			rowObject = Instantiate(prefabRow, Content);
			rowReward = rowObject.GetComponent<RowReward>();			
			arrayRowReward.Add(rowReward);

			rowReward.SetData(dataRow, GetSprite(dataRow.rewardIcon.ToString()));
			// Apply Listeners
			int index = arrayRowReward.Count - 1;
			
			// index is declared inside the loop and computed after Add, so each listener keeps its
			// own row's position; with two rows the listeners pass 0 and 1.
			rowReward.button.onClick.AddListener(() => Trigger_ButtonClick_Reward(index));
		}
	}


	/** Receive Reward */
	private void ReceiveReward(RowReward rowReward)
	{
		// IsDone blocks a second payout for the same row, and MakeItDone persists that flag.
		if (!rowReward.IsDone)
		{
			ManagerSounds.PlayEffect("fx_addcoins", 0f, 0f, false);
			ManagerGame.Instance.Player.AddCoins(rowReward.dataRow.coins);
			ManagerAnalytics.Analytics_ResourceAdd("Coins", rowReward.dataRow.coins, "reward", rowReward.dataRow.rewardType.ToString());

			rowReward.MakeItDone();
		}
	}
	

	/** Application Pause */
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
		}
		else
		{
			// With param 10, resuming 4 units after the click pays nothing and 12 units later pays
			// the coins; either way the timestamp is cleared, so a short visit needs a new click.
			if (_timeStamp > 0)
			{
				double timeElapsed = Common.SecondsElapsed(_timeStamp);

				if (timeElapsed >= _currentRowReward.dataRow.param)
				{
					ReceiveReward(_currentRowReward);
				}
				_timeStamp = 0;
			}
			// Cleared on every resume, so a later pause cannot pay for an old click.
			_currentRowReward = null;
		}
	}

	/** Hide Unity */
	void OnHideUnity(bool isGameShown)
	{
        if (!isGameShown)
        {
            // A timeScale of 0 stops scaled time while the game is hidden; 1 restores normal
            // speed.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
	}

	/** Share on Facebook */
	public void ShareFacebook(string text, string url = "")
    {
		// Builds an Android ACTION_SEND text/plain intent whose text is the message, or the
		// message, a space and url when url is not empty, so "Play" and "u" give "Play u", and
		// starts it from Unity's current activity.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.IsNullOrEmpty(url) ? text : text + " " + url);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

	/** Share on Twitter */
	public void ShareTwitter(string text, string url = "")
    {
		// Sends the same plain-text share intent as ShareFacebook.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.IsNullOrEmpty(url) ? text : text + " " + url);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

	/** Get Sprite */
	public Sprite GetSprite(string spriteName)
	{
		Sprite sprite;

		// Returns the first sprite whose name equals spriteName, or null when none matches.
		for (int i = 0; i < arrayIcons.Count; i++)
		{
			sprite = arrayIcons[i];
			if (sprite.name == spriteName)
			{
				return sprite;
			}
		}
		return null;
	}

}
