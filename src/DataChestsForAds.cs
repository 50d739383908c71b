using UnityEngine;

[System.Serializable] 
public class DataChestsForAds
{
	public Chests chestID;
	/// <summary>
	/// A weight used when an ad chest is chosen.
	/// </summary>
	public int possibility;

	public DataChestsForAds(){
	}

	public static DataChestsForAds Create(Chests chestID, int possibility){
		DataChestsForAds DataChestsForAds = new DataChestsForAds();
		DataChestsForAds.chestID = chestID;
		DataChestsForAds.possibility = possibility;

		return DataChestsForAds;
	}
	
}
