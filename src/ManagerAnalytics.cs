/*
 * Sends play-time milestones and game events to GameAnalytics, and every sender returns early
 * while the static isOn flag is false. Update adds up total time, and adds gameplay time while the
 * GAME scene is current. Each total is checked against one shared list of thresholds, which grows
 * once the last entry is passed. The tutorial methods are static but reach fields through
 * _instance, so Awake must have run before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class ManagerAnalytics : MonoBehaviour {


    public static bool isOn = false;

	private float _tutorialTime = 0;
	private bool _tutorialMode = false;

	private float _timeValueTotal = 0;
	private int _timeValueTotalTargetIndex = 0;
	private float _timeValueGame = 0;
	private int _timeValueGameTargetIndex = 0;
	private List<float> _arrayTimes;

	private static ManagerAnalytics _instance;
	public static ManagerAnalytics Instance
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
           
		}
	}

	// Use this for initialization
	void Start ()
	{

		// Thresholds are given in minutes and converted to seconds below: 60, 120, 180, 300 and so
		// on up to 2100.
		_arrayTimes = new List<float> ();
		_arrayTimes.Add (1);
		_arrayTimes.Add (2);
		_arrayTimes.Add (3);
		_arrayTimes.Add (5);
		_arrayTimes.Add (10);
		_arrayTimes.Add (15);
		_arrayTimes.Add (20);
		_arrayTimes.Add (25);
		_arrayTimes.Add (30);
		_arrayTimes.Add (35);

		for (int i = 0; i < _arrayTimes.Count; i++) {
			_arrayTimes [i] *= 60;
		}


		_timeValueTotal = 0;
		_timeValueTotalTargetIndex = 0;

		_timeValueGame = 0;
		_timeValueGameTargetIndex = 0;
	}

	// Update is called once per frame
	void Update ()
	{

        if (!isOn)
            return;

		_timeValueTotal += Time.deltaTime;

		// At most one threshold is passed per frame, so several crossed at once are reported on
		// following frames.
		if (_arrayTimes [_timeValueTotalTargetIndex] <= _timeValueTotal) {

			_timeValueTotalTargetIndex++;

			if (_arrayTimes.Count <= _timeValueTotalTargetIndex) {
				// Past the last entry the list grows by 300 s: after 35 minutes comes 40, then 45.
				// Both counters share the list, so either one may extend it.
				_arrayTimes.Add (_arrayTimes [_arrayTimes.Count - 1] + 5 * 60);
			}

			// Trackovanie
			int val = (int)(_arrayTimes [_timeValueTotalTargetIndex - 1] / 60);
			GameAnalytics.NewDesignEvent ("playTime:total:" + IntToString (val) + "_m");
		}

		if (ManagerApp.currentSceneID == AppScene.GAME) {

			_timeValueGame += Time.deltaTime;

			if (_arrayTimes [_timeValueGameTargetIndex] <= _timeValueGame) {

				_timeValueGameTargetIndex++;

				if (_arrayTimes.Count <= _timeValueGameTargetIndex) {
					_arrayTimes.Add (_arrayTimes [_arrayTimes.Count - 1] + 5 * 60);
				}

				// Trackovanie
				int val = (int)(_arrayTimes [_timeValueGameTargetIndex - 1] / 60);
				GameAnalytics.NewDesignEvent ("playTime:gameplay:" + IntToString (val) + "_m");
			}
		}

		if (_tutorialMode)
			_tutorialTime += Time.deltaTime;

	}

	/// <summary>
	/// Pads only single-character strings to two digits: 7 gives 07, while 123 stays 123.
	/// </summary>
	public static string IntToString(int value){

		string val = value.ToString ();

		if (val.Length == 1)
			val = "0" + val;

		return val;
	}


	public static void Analytics_StartTutorial(){

        if (!isOn)
            return;

		_instance._tutorialMode = true;
		_instance._tutorialTime = 0;

		GameAnalytics.NewDesignEvent ("Tutorial:Started");
	}
	public static void Analytics_FinishTutorial(){

        if (!isOn)
            return;

		_instance._tutorialMode = false;

		// The tutorial time is reported in whole seconds, with the fraction cut off.
		GameAnalytics.NewDesignEvent ("Tutorial:Passed:"+ IntToString((int)_instance._tutorialTime) );
	}

    public static void Analytics_SetDimention(string dimention)
    {

        if (!isOn)
            return;

        GameAnalytics.SetCustomDimension01("v_" + dimention);
    }



	/// <summary>
	/// Buyed products to Google Play or Itunes.
	/// </summary>
	/// <param name="isoCurrencyCode">Iso currency code.</param>
	/// <param name="localizedPrice">Localized price.</param>
	/// <param name="itemType">Item type EX: IAP.</param>
	/// <param name="itemID">Item ID EX: ItemName.</param>
	/// <param name="receipt">Receipt.</param>
	/// <param name="cardType">Card type EX: STORE.</param>
	public static void Analytics_NewBusinessEvent(string isoCurrencyCode, int localizedPrice, string itemType, string itemID, string cardType, string receipt){

        if (!isOn)
            return;

		// The trailing signature argument is always sent empty.
		GameAnalytics.NewBusinessEventGooglePlay (isoCurrencyCode, localizedPrice, itemType, itemID, cardType, receipt, string.Empty);

	}
	public static void Analytics_ChestGained(string ChestID, string by){

        if (!isOn)
            return;

		// Each gain is sent twice with the two parts swapped: chestGained:<by>:<ChestID> and
		// chestGained:<ChestID>:<by>.
		GameAnalytics.NewDesignEvent ("chestGained:"+by+":"+ChestID);
		GameAnalytics.NewDesignEvent ("chestGained:"+ChestID+":"+by);

	}


	/// <summary>
	/// Progression events
	/// </summary>
	public static void Analytics_ProgressionStart(int level){

        if (!isOn)
            return;

		// The level is padded to two digits, so level 3 is sent as Level_03.
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Level_"+IntToString(level));

	}
	public static void Analytics_ProgressionComplete(int level, int value){

        if (!isOn)
            return;

		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "Level_"+IntToString(level), value);

	}

	/// <summary>
	/// Analytics_s the new resource event.
	/// </summary>
	/// <param name="resouce">Resouce.</param>
	/// <param name="amount">Amount.</param>
	/// <param name="from">From.</param>
	/// <param name="itemID">Item I.</param>
	public static void Analytics_ResourceAdd(string resouce, int amount, string from, string itemID){

        if (!isOn)
            return;

		GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, resouce,  amount, from, itemID);

	}
	public static void Analytics_ResourceRemove(string resouce, int amount, string from, string itemID){

        if (!isOn)
            return;

		GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, resouce,  amount, from, itemID);

	}


    public static void Analytics_NewDesignEvent(string value)
    {

        if (!isOn)
            return;

        GameAnalytics.NewDesignEvent(value);

    }
}
