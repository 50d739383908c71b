/*
 * Runs Appodeal banner, interstitial and rewarded-video ads, plus a timed video gift that awards a
 * chest. Start stamps the interstitial clock, starts a one-second delayed SDK setup and loads the
 * gift schedule. SDK callbacks come back to this object as listener methods and are passed on to
 * callBackAds as text tags. The gift cycle starts in UpdateTimer, which runs at start and on
 * resume. SetGiftTime turns seconds into a state and an AdsText label, Update counts down each
 * frame, and SetVideoState grants winChestID after a watched video. Gift progress is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System.Collections;
using System;
using System.Collections.Generic;

public class ManagerAds : MonoBehaviour, IBannerAdListener, IRewardedVideoAdListener, IInterstitialAdListener
{
	private static ManagerAds _instance = null;
	public static ManagerAds Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{

		if (_instance == null)
		{
			_instance = this;

			// On first run the interstitial keys are seeded with interstitials off (0) and
			// 60-second intervals.
			if (PlayerPrefs.GetInt("InterstitialAdsAssignedValue") == 0)
			{
				PlayerPrefs.SetInt("InterstitialAds", 0);
				PlayerPrefs.SetInt("InterstitialAdsIntervalTime1", 60);
				PlayerPrefs.SetInt("InterstitialAdsIntervalTime2", 60);
			}

			// An unset key reads as 0, so ads count as on until RemoveAds stores -1.
			adsOn = PlayerPrefs.GetInt("adsOn") == -1 ? false : true;
		}
	}

	void Start()
	{
		_interstitialCount = 0;

		// Seconds since the Unix epoch, taken from local time. Interstitial intervals are measured
		// from this stamp, so none can show within the first interval after launch.
		TimeSpan tSpan = DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
		PlayerPrefs.SetInt("TimeStampForInterstitial", (int)tSpan.TotalSeconds);

		_bannerShowCount = 0;
		// The coroutine yields before doing any work, so InitAdsSystem prepares the gift timer
		// before the SDK is initialised.
		StartCoroutine(DelayInitialisation());
		InitAdsSystem();
		// -1 means no rewarded video is in progress, and close and resume events are ignored until
		// ShowVideoAd sets this to 0.
		_videoShowState = -1;
	}

	public string adsIDIOS;
	public string adsIDAndroid;
	public bool adsOn;

	public Action<string> callBackAds;

	IEnumerator DelayInitialisation()
	{
		yield return new WaitForSeconds(1f);

		string appKey = "YOUR_APPODEAL_APP_KEY";
		Appodeal.disableLocationPermissionCheck();
		Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO | Appodeal.BANNER | Appodeal.INTERSTITIAL);

		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.setBannerCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);

		Appodeal.cache(Appodeal.REWARDED_VIDEO);

		// A banner shows only on the second request. If ShowBanner was called once before this
		// runs, the banner shows here; if not, the next ShowBanner shows it.
		_bannerShowCount++;
		if (_bannerShowCount >= 2)
			if (adsOn)
				Appodeal.show(Appodeal.BANNER_BOTTOM);
	}

	private bool _videoFinished = false;

	public bool interstitialAds;
	private int _interstitialCount;
	private int _bannerShowCount;
	private int _videoShowState;

	public bool ShowInterstitial()
	{
		if (!adsOn)
			return false;

		if (PlayerPrefs.GetInt("InterstitialAds") == 0) return false;

		TimeSpan tSpan = DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

		// A zero stamp skips the interval check, and the interstitial is shown right away.
		if (PlayerPrefs.GetInt("TimeStampForInterstitial") != 0)
		{
			int deltaTime = (int)tSpan.TotalSeconds - PlayerPrefs.GetInt("TimeStampForInterstitial");

			// The count rises on every check, including rejected ones. The first check uses
			// IntervalTime1 and later checks use IntervalTime2. With the 60 s defaults, a call 45
			// s after the stamp returns false, while a call 70 s after it passes.
			_interstitialCount++;
			if (_interstitialCount == 1)
			{
				if (deltaTime <= PlayerPrefs.GetInt("InterstitialAdsIntervalTime1")) return false;
			}
			else
			{
				if (deltaTime <= PlayerPrefs.GetInt("InterstitialAdsIntervalTime2")) return false;
			}
		}
		else
		{
		}

		// The clock is restamped only when an interstitial is shown, so each interval runs from
		// the last one shown.
		PlayerPrefs.SetInt("TimeStampForInterstitial", (int)tSpan.TotalSeconds);
		Appodeal.show(Appodeal.INTERSTITIAL);

		return true;
	}

	public void ShowVideoAd()
	{
		// In the editor there is no SDK video, so the editor branch of the close handler grants
		// the reward at once.
		if (Application.isEditor)
		{
			onRewardedVideoClosed(true);
			return;
		}
		// Starts a two-event count. The SDK close callback and the app resume each add one, and
		// whichever arrives second settles the result.
		_videoShowState = 0;
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}

	IEnumerator DelayVideoFinished()
	{
		yield return new WaitForSeconds(1f);

		if (callBackAds != null)
			callBackAds("Video-FinishedClosed");

		SetVideoState(VIDEO_STATE.WATCHED);
	}

	public static bool VideoAdAvailable
	{
		get
		{
			return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
		}
	}
	public void onRewardedVideoLoaded()
	{
		if (callBackAds != null)
			callBackAds("VideoLoaded");
	}
	public void onRewardedVideoFailedToLoad()
	{
		PanelDoorMenu.Instance.Open(true, false, true);

		if (callBackAds != null)
			callBackAds("VideoFailedToLoad");
	}
	public void onRewardedVideoShown()
	{
		// Game audio stays muted until the close is settled and volume is set back to 1.
		AudioListener.volume = 0;
		if (callBackAds != null)
			callBackAds("Video-Shown");
	}
	public void onRewardedVideoClosed(bool finished)
	{
		if (Application.isEditor)
		{

			PanelDoorMenu.Instance.Open(true, false, true);
			_videoFinished = false;
			if (callBackAds != null)
				callBackAds("VideoFinished");
			SetVideoState(VIDEO_STATE.WATCHED);

			return;
		}

		if (_videoShowState == -1) return;
		_videoShowState++;
		// Example: ShowVideoAd sets 0, the close makes it 1 and the resume makes it 2. Only the
		// later event reaches this branch, which resets the count to -1.
		if (_videoShowState == 2)
		{
			_videoShowState = -1;
			AudioListener.volume = 1;
			PanelDoorMenu.Instance.Open(true, false, true);
			// Set by onRewardedVideoFinished. Without it the video counts as cancelled and no
			// chest is granted.
			if (_videoFinished)
			{
				_videoFinished = false;
				if (callBackAds != null)
					callBackAds("VideoFinished");

				SetVideoState(VIDEO_STATE.WATCHED);
			}
			else
			{
				if (callBackAds != null)
					callBackAds("VideoCanceled");

				SetVideoState(VIDEO_STATE.CANCEL);
			}
		}
	}
	public void onRewardedVideoFinished(int amount, string name)
	{
		_videoFinished = true;
	}
	public void ShowBanner()
	{
		if (!adsOn)
			return;


		_bannerShowCount++;
		// Uses the same counter as DelayInitialisation, so the first request after Start is held
		// back.
		if (_bannerShowCount < 2) return;

		Appodeal.show(Appodeal.BANNER_BOTTOM);
	}
	public void HideBanner()
	{
		if (!adsOn)
			return;

		Appodeal.hide(Appodeal.BANNER_BOTTOM);
	}

	public void RemoveAds()
	{
		if (!adsOn)
			return;

		// Stored as -1 so that Awake reads adsOn as false on later launches.
		PlayerPrefs.SetInt("adsOn", -1);
		adsOn = false;

		Appodeal.hide(Appodeal.BANNER);
	}
	public void onBannerLoaded(bool isPrecache)
	{
		if (callBackAds != null)
			callBackAds("Banner-Loaded");
	}
	public void onBannerFailedToLoad()
	{
		if (callBackAds != null)
			callBackAds("Banner-FailedToLoad");
	}
	public void onBannerShown()
	{
		if (callBackAds != null)
			callBackAds("Banner-Shown");
	}
	public void onBannerClicked()
	{
		if (callBackAds != null)
			callBackAds("Banner-Clicked");
	}
	public void onInterstitialLoaded(bool isPrecache)
	{

	}
	public void onInterstitialFailedToLoad()
	{

	}
	public void onInterstitialShown()
	{
		AudioListener.volume = 0;
	}
	public void onInterstitialClosed()
	{
		AudioListener.volume = 1;
	}
	public void onInterstitialClicked()
	{

	}

	//###################################################################
	public void InitAdsSystem()
	{
		// The chest is chosen once and kept by its enum name, so it survives restarts until a gift
		// is taken. Enum.Parse throws if the stored name is not a Chests member.
		if (PlayerPrefs.GetString("WinChestID") == string.Empty)
		{
			winChestID = ManagerGame.Instance.GetRandomChestForAd();
			PlayerPrefs.SetString("WinChestID", winChestID.ToString());
		}
		else
		{
			winChestID = (Chests)Enum.Parse(typeof(Chests), PlayerPrefs.GetString("WinChestID"));
		}

		times = ManagerGame.Instance.arrayAdTimes;
		UpdateTimer();
	}

	public System.Action CallBackUpdateState;

	/// <summary>
	/// Rebuilds the gift state from PlayerPrefs. On the very first run the gift is free and open.
	/// It stays free until FirstGiftTaken is set. After that it becomes a video gift whose
	/// countdown is times[indexTime] minus the value from SecondsElapsed.
	/// </summary>
	private void UpdateTimer()
	{

		if (PlayerPrefs.GetInt("FirstGift") == 0)
		{

			PlayerPrefs.SetInt("FirstGift", 1);
			SetGiftType(GIFT_TYPE.FREE);
			SetGiftTime(0);

		}
		else
		{

			bool firstGiftTaken = PlayerPrefs.GetInt("FirstGiftTaken") == 1 ? true : false;

			if (firstGiftTaken == true)
			{

				// Nacitanie casu z posledneho cas ked bolo pouzite video reklama
				int lastTimeStemp = PlayerPrefs.GetInt("LastAdsTimeStemp");

				// Curretn Time
				DateTime now = DateTime.Now;
				TimeSpan tSpan_Current = now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

				// Time 4:00
				DateTime day_time_4 = new DateTime(now.Year, now.Month, now.Day, 4, 0, 0, DateTimeKind.Local);
				// Before 4:00 the last reset was at yesterday's 4:00.
				if (now < day_time_4)
					day_time_4 = day_time_4.AddDays(-1);
				TimeSpan tSpan_4 = day_time_4.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

				// Porovnanie casov.
				if (lastTimeStemp == 0 || (lastTimeStemp < tSpan_4.TotalSeconds && tSpan_4.TotalSeconds < tSpan_Current.TotalSeconds))
				{

					// Reset dna

					indexTime = 0;

				}
				else
				{

					//Reset nenastal
					indexTime = PlayerPrefs.GetInt("IndexTime");

					// The day's gifts are used up. The visit stamp is still refreshed, and it
					// stays earlier than the next 4:00, so the next day still resets.
					if (times.Count <= indexTime)
					{
						// koniec
						PlayerPrefs.SetInt("LastAdsTimeStemp", (int)tSpan_Current.TotalSeconds);
						SetGiftType(GIFT_TYPE.VIDEO);
						SetGiftTime(-100);
						return;
					}

				}

				PlayerPrefs.SetInt("IndexTime", indexTime);
				// Records this visit for the next reset check.
				PlayerPrefs.SetInt("LastAdsTimeStemp", (int)tSpan_Current.TotalSeconds);

				int lastGiftTimeStemp = PlayerPrefs.GetInt("LastGiftTimeStemp");
				int secondsElapsed = Common.SecondsElapsed(lastGiftTimeStemp);

				SetGiftType(GIFT_TYPE.VIDEO);
				// Example: times[0]=600 with 250 from SecondsElapsed gives a 350 s countdown. Zero
				// or less opens the gift (kept at 0, clear of the -100 value).
				SetGiftTime(Mathf.Max(0, times[indexTime] - secondsElapsed));
			}
			else
			{

				SetGiftType(GIFT_TYPE.FREE);
				SetGiftTime(0);


			}
		}
	}

	/// <summary>
	/// On resume this does the same close-count step as onRewardedVideoClosed. It then rebuilds the
	/// gift timer from PlayerPrefs, even when no video was in progress.
	/// </summary>
	void OnApplicationPause(bool paused)
	{

		if (paused)
		{

		}
		else
		{


			if (_videoShowState == -1) return;
			_videoShowState++;

			if (_videoShowState == 2)
			{
				_videoShowState = -1;
				AudioListener.volume = 1;
				PanelDoorMenu.Instance.Open(true, true, true);

				if (_videoFinished)
				{
					_videoFinished = false;
					if (callBackAds != null)
						callBackAds("VideoFinished");

					SetVideoState(VIDEO_STATE.WATCHED);
				}
				else
				{
					if (callBackAds != null)
						callBackAds("VideoCanceled");

					SetVideoState(VIDEO_STATE.CANCEL);
				}
			}

			UpdateTimer();

		}
	}

	public VIDEO_STATE videoState;
	/// <summary>
	/// Setting the state it already has does nothing. WATCHED adds winChestID to the player, opens
	/// it through whichever panel host exists and schedules the next gift. It then drops back to
	/// NONE so the next WATCHED is not ignored.
	/// </summary>
	private void SetVideoState(VIDEO_STATE vState)
	{

		if (videoState == vState) return;
		videoState = vState;

		switch (videoState)
		{
			case VIDEO_STATE.CANCEL:
				break;
			case VIDEO_STATE.ERROR:
				break;
			case VIDEO_STATE.WATCHED:
				if (PanelsManager.Instance != null)
				{
					ManagerGame.Instance.Player.AddChestForAds(winChestID);
					PanelsManager.Instance.OpenLastChest();
				}
				else
				{

					ManagerGame.Instance.Player.AddChestForAds(winChestID);
					CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
				}

				CreateNextGift();
				videoState = VIDEO_STATE.NONE;
				break;
		}

	}
	/// <summary>
	/// Marks a gift as taken, stamps the time and advances indexTime, then draws a new chest and
	/// starts a countdown of times[indexTime]. Example: with three times, taking the third gift
	/// makes indexTime 3, which ends the day's gifts.
	/// </summary>
	public void CreateNextGift()
	{

		PlayerPrefs.SetInt("FirstGiftTaken", 1);
		PlayerPrefs.SetInt("LastGiftTimeStemp", Common.TimeCurrent());
		indexTime++;

		// Once the list runs out, -100 sets NOT_AVAILABLE and its label, also when the gift was
		// OPENED.
		if (times.Count <= indexTime)
		{

			SetGiftType(GIFT_TYPE.VIDEO);
			SetGiftTime(-100);
			SetGiftState(GIFT_STATE.NOT_AVAILABLE);
			PlayerPrefs.SetInt("IndexTime", indexTime);

			return;
		}

		winChestID = ManagerGame.Instance.GetRandomChestForAd();
		PlayerPrefs.SetString("WinChestID", winChestID.ToString());

		SetGiftTime(times[indexTime]);
		SetGiftType(GIFT_TYPE.VIDEO);
		PlayerPrefs.SetInt("IndexTime", indexTime);

		if (CallBackUpdateState != null)
		{
			CallBackUpdateState();
		}

	}

	public void CreateFirstGift()
	{

		PlayerPrefs.SetInt("FirstGiftTaken", 1);
		PlayerPrefs.SetInt("LastGiftTimeStemp", Common.TimeCurrent());
		// Stamping the visit here stops the next UpdateTimer check from treating this as a new
		// day. times[0] throws if the list is empty.
		PlayerPrefs.SetInt("LastAdsTimeStemp", (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
		indexTime = 0;

		winChestID = ManagerGame.Instance.GetRandomChestForAd();
		PlayerPrefs.SetString("WinChestID", winChestID.ToString());

		SetGiftTime(times[indexTime]);
		SetGiftType(GIFT_TYPE.VIDEO);
		PlayerPrefs.SetInt("IndexTime", indexTime);

		if (CallBackUpdateState != null)
		{
			CallBackUpdateState();
		}
	}
	//################################################################## 


	// ########################################### TIMER
	private string FormatSeconds(float time)
	{

		// Only hours, minutes and seconds are printed, so whole days are dropped: 90061 s shows as
		// 01:01:01. Fractions are cut off, so 59.9 shows as 00:00:59.
		TimeSpan t = TimeSpan.FromSeconds(time);

		string formattedValue =
		(t.Hours > 9 ? t.Hours.ToString() : "0" + t.Hours) + ":" +
		(t.Minutes > 9 ? t.Minutes.ToString() : "0" + t.Minutes) + ":" +
		(t.Seconds > 9 ? t.Seconds.ToString() : "0" + t.Seconds);

		return formattedValue;
	}

	/// <summary>
	/// These are static, so the gift state and label can be read without Instance.
	/// </summary>
	public static GIFT_TYPE giftType;
	public static GIFT_STATE giftState;
	public static Chests winChestID;

	public static string AdsText;

	public List<float> times;
	public float _timeValue;
	public int indexTime;

	public void SetGiftType(GIFT_TYPE gType)
	{
		if (giftType == gType) return;
		giftType = gType;

		if (CallBackUpdateState != null)
		{
			CallBackUpdateState();
		}

	}
	public void SetGiftState(GIFT_STATE gState)
	{

		if (giftState == gState) return;
		giftState = gState;

		if (CallBackUpdateState != null)
		{
			CallBackUpdateState();
		}
	}
	/// <summary>
	/// -100 marks that no gift is left, zero or less means the gift can be opened, and any other
	/// value counts down. The label is rewritten only when the state changes, so during a countdown
	/// Update refreshes it.
	/// </summary>
	public void SetGiftTime(float time)
	{

		_timeValue = time;

		GIFT_STATE tState = GIFT_STATE.NONE;

		if (_timeValue == -100)
		{
			tState = GIFT_STATE.NOT_AVAILABLE;
		}
		else if (_timeValue <= 0)
		{
			tState = GIFT_STATE.OPENED;
		}
		else
		{
			tState = GIFT_STATE.COUNT_DOWN;
		}

		if (giftState == tState) return;
		SetGiftState(tState);

		if (giftState == GIFT_STATE.COUNT_DOWN)
		{
			AdsText = FormatSeconds(_timeValue);
		}
		else if (giftState == GIFT_STATE.OPENED)
		{
			// Clamped to 0 because Update ticks only positive values, so the countdown stops here.
			_timeValue = 0;
			AdsText = "OPEN";
		}
		else if (giftState == GIFT_STATE.NOT_AVAILABLE)
		{
			_timeValue = 0;
			AdsText = "NOT AVAILABLE";
		}
	}

	void Update()
	{

		// Example: at 60 fps a 350 s countdown drops by about 0.0167 each frame. Once it reaches 0
		// or below, SetGiftTime switches to OPENED.
		if (_timeValue > 0)
		{
			SetGiftTime(_timeValue - Time.deltaTime);

			if (giftState == GIFT_STATE.COUNT_DOWN)
				AdsText = FormatSeconds(_timeValue);
		}

	}
}
