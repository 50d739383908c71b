/*
 * When the scene starts, fetches a JSON settings document for settingsID and copies its values
 * into PlayerPrefs, then hands the GameData node to ManagerGame.CheckAndReplace. Network, HTTP,
 * parsing and handling failures are ignored. Values written before a failure keep their new state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using SimpleJSON;

public class ManagerServer : MonoBehaviour
{
	private static ManagerServer _instance = null;
	public static ManagerServer Instance
	{
		get { return _instance; }
	}

	public string settingsID;

	void Awake () 
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}
	
	void Start() 
	{
		// Overwrites any settingsID set in the Inspector before the request starts.
		settingsID = "5054";

		InitContent();
	}

    public void InitContent()
    {
		StartCoroutine(RequestSettings());
    }

	IEnumerator RequestSettings()
	{
        UnityWebRequest www = UnityWebRequest.Get("https://www.prilaria.example/games/settings/" + UnityWebRequest.EscapeURL(settingsID));
		yield return www.Send();

		if(www.isNetworkError || www.isHttpError)
		{
		}
		else 
		{
		 	int othersState = PlayerPrefs.GetInt ("othersState");

			if(www.downloadHandler.text != string.Empty)
			{
				try
				{
					JSONNode json = JSON.Parse(www.downloadHandler.text);
					if(json["version"])
					{
						int version = json["version"].AsInt;
						int jsonOthersState = 0;
						if(json["data"] != null)
						{
							JSONNode json_Data = json["data"];

							if(json_Data["canShowRate"] != null)
							{
								PlayerPrefs.SetInt("canShowRate", json_Data["canShowRate"].AsBool == true ? 1 : 0);
							}

							if(json_Data["othersState"] != null)
							{
								jsonOthersState = json_Data["othersState"].AsInt;
							}

							//InterstitialAds
							if(json_Data["InterstitialAds"] != null)
							{
								// Set to 1 whenever the InterstitialAds key is present, whatever
								// the key's value is.
								PlayerPrefs.SetInt("InterstitialAdsAssignedValue", 1);

								if(json_Data["InterstitialAds"] != null)
								{
									bool value = json_Data["InterstitialAds"].AsBool;
									PlayerPrefs.SetInt("InterstitialAds", value == true ? 1 : 0);
								}

								if(json_Data["InterstitialAdsIntervalTime1"] != null)
								{
									int value = json_Data["InterstitialAdsIntervalTime1"].AsInt;
									PlayerPrefs.SetInt("InterstitialAdsIntervalTime1", value);
								}

								if(json_Data["InterstitialAdsIntervalTime2"] != null)
								{
									int value = json_Data["InterstitialAdsIntervalTime2"].AsInt;
									PlayerPrefs.SetInt("InterstitialAdsIntervalTime2", value);
								}
							}

							//Versions
							if(PlayerPrefs.GetInt("version") < version)
							{
								PlayerPrefs.SetInt("version", version);
								othersState = jsonOthersState;
							}
							PlayerPrefs.SetInt("othersState", othersState);

							//Settings game
							JSONNode json_GameSettings = json_Data["GameData"];
							ManagerGame.Instance.CheckAndReplace(json_GameSettings);
						}
					}
				}
				catch(Exception)
				{
				}
			}
		}
		www.Dispose();
	}
}
