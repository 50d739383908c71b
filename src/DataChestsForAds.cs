/*
 * Serializable pair of a chest ID and an integer possibility value, both set together by the
 * static Create factory.
 */
using UnityEngine;

[System.Serializable] 
public class DataChestsForAds
{
	public Chests chestID;
	public int possibility;

	public DataChestsForAds(){
	}

	public static DataChestsForAds Create(Chests chestID, int possibility){
		DataChestsForAds dataChestsForAds = new DataChestsForAds();
		dataChestsForAds.chestID = chestID;
		dataChestsForAds.possibility = possibility;

		return dataChestsForAds;
	}
	
}
