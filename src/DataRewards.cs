/*
 * Loads the reward definitions from the JSON text resource RewardsData and lets callers look a row
 * up by RewardType. LoadData reads the Android table's show flag and its data array and turns each
 * element into a row through DataRewardRow.Create. LoadData must run before GetDataReward, since
 * arrayDataRewardRow stays null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Member names must match the rewardType strings in the JSON, because LoadData parses them by
/// name.
/// </summary>
public enum RewardType
{
	WEBSITE = 0,
	RATE,
	SHARE_FACEBOOK,
	SHARE_TWITTER,
}

[Serializable]
public class DataRewardRow
{
	public string rewardID;
	public RewardType rewardType;
	public RewardIcons rewardIcon;
	public string name;
	public int coins;
	/// <summary>
	/// Threshold that PanelRewards compares with the time elapsed since the row was clicked before
	/// paying coins.
	/// </summary>
	public int param;
	public string data;
	public string url;

	public static DataRewardRow Create(
		string rewardID,
		RewardType rewardType,
		RewardIcons rewardIcon,
		string name,
		int coins,
		int param,
		string data,
		string url
	)
	{
		DataRewardRow rowReward;

		rowReward = new DataRewardRow();
		rowReward.rewardID = rewardID;
		rowReward.rewardType = rewardType;
		rowReward.rewardIcon = rewardIcon;
		rowReward.name = name;
		rowReward.coins = coins;
		rowReward.param = param;
		rowReward.data = data;
		rowReward.url = url;

		return rowReward;
	}
}

public class DataRewards
{
	public List<DataRewardRow> arrayDataRewardRow;

	private bool _canShowRate;
	

	//! Constructor
	public DataRewards()
	{

	}

	/** Loading data json */
	public void LoadData()
	{
		TextAsset textAsset;

		string text;
		JSONNode JSONNodeRoot;
		JSONNode JSONNodePlatform;
		JSONArray JSONArrayData;

		RewardType enumRewardType;
		RewardIcons enumRewardIcons;

		DataRewardRow dataRewardRow;

		// Loading
		textAsset = (TextAsset)Resources.Load("RewardsData");
		text = textAsset.text;
		JSONNodeRoot = JSON.Parse(text);

		// The list is replaced on each load and then filled in place, so if Enum.Parse throws on a
		// type or icon text that names no enum member, the rows read before it stay in the list.
		arrayDataRewardRow = new List<DataRewardRow>();

		// Select the table of the platform
		JSONNodePlatform = JSONNodeRoot["Android"];
		
		// Read
		_canShowRate = JSONNodePlatform["show"].AsBool;

		// Read rows
		JSONArrayData = JSONNodePlatform["data"].AsArray;
		foreach (JSONNode rowData in JSONArrayData)
		{
			enumRewardType = (RewardType)Enum.Parse(typeof(RewardType), (string)rowData["rewardType"]);
			enumRewardIcons = (RewardIcons)Enum.Parse(typeof(RewardIcons), (string)rowData["rewardIcons"]);

			dataRewardRow = DataRewardRow.Create(
				(string)rowData["rewardID"],
				enumRewardType,
				enumRewardIcons,
				(string)rowData["name"],
				rowData["coins"].AsInt,
				rowData["param"].AsInt,
				(string)rowData["data"], 
				(string)rowData["url"]
			);

			arrayDataRewardRow.Add(dataRewardRow);
		}
	}

	/** Get the row in the table */
	public DataRewardRow GetDataReward(RewardType rewardType)
	{
		DataRewardRow dataReward;

		// Linear scan that returns the first row of the given type, or null when none matches.
		for (int i = 0; i < arrayDataRewardRow.Count; i++)
		{
			dataReward = arrayDataRewardRow[i];
			if (dataReward.rewardType == rewardType)
			{
				return dataReward;
			}
		}
		return null;
	}


    //! Properties

		/** Can Show Rate */
		public bool CanShowRate { get { return _canShowRate; } }
}
