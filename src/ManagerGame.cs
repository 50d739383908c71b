/*
 * Loads the game's content tables from JSON and serves them to the rest of the game through a
 * single shared instance. On Awake the first instance reads the cached DataGame.txt from
 * persistent storage, or the bundled Data/Data resource if there is no cache or reading it throws.
 * It then builds lists of chests, locations, spells, wands, coin packs, characters, levels,
 * schools, enemies, ad chests and ad times. Next it restores or creates the player, marks the
 * items saved as opened, refreshes the daily location tasks and builds the fixed in-app purchase
 * table. UpdateData later writes a newer JSON version onto these same objects by ID, so it depends
 * on InitContent having run first. The lookups, random picks, coin exchange and purchase methods
 * all read these lists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

using DG.Tweening;

using System.Collections.Generic;
using System.IO;

using UnityEngine.Purchasing;

/// <summary>
/// MonoBehaviour that holds every content list and the player data. Other scripts reach it through
/// Instance rather than by holding their own references.
/// </summary>
public class ManagerGame : MonoBehaviour
{
	public static int gameStage = 0;

	/// <summary>
	/// The win-coin, bonus and revive defaults set here only last until InitContent, which
	/// overwrites all seven from the GameParams node; UpdateData overwrites them again.
	/// </summary>
	[SerializeField]
	private int _winCoinsMinHeadShot = 7;
	[SerializeField]
	private int _winCoinsMaxHeadShot = 10;
	[SerializeField]
	private int _winCoinsMinBodyShot = 3;
	[SerializeField]
	private int _winCoinsMaxBodyShot = 6;
	[SerializeField]
	private int _winCoinsBonusStartAt = 3;
	[SerializeField]
	private float _winCoinsBonusMult = 1.3f;
	[SerializeField]
	private int _reviveCoins = 50;

	/// <summary>
	/// These three level gaps are never read from JSON, so the inspector values are the ones the
	/// CharLevelDiff, WandLevelDiff and SpellLevelDiff properties return.
	/// </summary>
	[SerializeField]
	private int _charLevelDiff = 2;
	[SerializeField]
	private int _wandLevelDiff = 2;
	[SerializeField]
	private int _spellLevelDiff = 2;

	/// <summary>
	/// Replaced only when the JSON contains a WandSpeed key; otherwise this serialized value stays
	/// in effect.
	/// </summary>
	[SerializeField]
	private float _wandSpeed = 50.0f;

	public static System.Action CallBackUpdateChestCount;

	/// <summary>
	/// Holds the characters whose inShop flag is true. They are the same objects stored in
	/// arrayCharsAll, so calling Open or MakeNew through either list changes the one shared object.
	/// </summary>
	public List<DataChar> arrayCharsShop;
	public List<DataChar> arrayCharsAll;
	public List<DataWand> arrayWands;
	public List<DataSpell> arraySpells;
	public List<DataLocation> arrayLocations;
	public List<DataChest> arrayChests;

	/// <summary>
	/// Levels read from JSON. GetDataLevel builds values past the highest level here instead of
	/// storing them.
	/// </summary>
	public List<DataLevel> _arrayLevels;
	public List<DataEnemy> _arrayEnemies;
	/// <summary>
	/// Filled in code at the end of InitContent rather than from JSON. MakeBuy and the
	/// special-offer methods search it by product.
	/// </summary>
	private List<DataInAppAction> _arrayDataInAppAction;
	private List<DataShopCoins> _arrayDataShopCoins;
	private List<DataChestsForAds> _arrayDataChestsForAds;

	public List<float> arrayAdTimes;
	
	/// <summary>
	/// Loaded from the HasAtLeastOneInApp PlayerPrefs key and set to true by MakeBuy after any
	/// purchase has been applied.
	/// </summary>
	private bool _hasAtLeastOneInApp;

	[SerializeField]
	private DataPlayer _dataPlayer;
	/// <summary>
	/// Mirrors the CurrentLocation PlayerPrefs key. InitContent and SetCurrentLocation write both
	/// together so they stay in step.
	/// </summary>
	[SerializeField]
	private string _locationID;

	private List<DataSchool> _arraySchools;

	[SerializeField]
	private DataCurrentLevel _dataCurrentLevel;

	/// <summary>
	/// Exchange rate used by TryToBuyByCoins and WantExchange. It must be positive because
	/// WantExchange divides by it, and a zero value throws DivideByZeroException there.
	/// </summary>
	[SerializeField]
	private int _oneCrystalInCoins;

	[SerializeField]
	private Chars _rateRewardCharId;

	/// <summary>
	/// Set only by the first instance to run Awake. Any later ManagerGame keeps pointing Instance
	/// at the first one and never loads content.
	/// </summary>
	private static ManagerGame _instance;

	public static ManagerGame Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Content loads during Awake so that the lists are ready before any Start runs on objects
	/// loaded in the same scene.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			InitContent();
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// Writes the flag to PlayerPrefs on exit. Nothing in this class reads the key back.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("IsMenuLoadedForFirstTime", 1);
	}
    
    	
	/// <summary>
	/// Keeps the cached DataGame.txt when its Version is at least the new one, and only overwrites
	/// it on a strictly higher Version. Versions are compared as floats, as other places read them.
	/// </summary>
	public void CheckAndReplace(JSONNode jsonDataNew)
	{
		try
		{
			// Only the file changes here. The lists in memory keep their current values until
			// InitContent reads the file again on a later run.
			string fileSource = Application.persistentDataPath + "/DataGame.txt";
			// With no cache yet, the new JSON is written as-is with no version check.
			if (!File.Exists(fileSource))
			{
				StreamWriter sw = File.CreateText(fileSource);
				sw.WriteLine(jsonDataNew.ToString());
				sw.Close();
			}

			else
			{
				StreamReader sr = new StreamReader(fileSource);
				string msg = sr.ReadToEnd();
				sr.Close();

				JSONNode oldData = JSON.Parse(msg);
				
				float oldVersion = oldData["Version"].AsFloat;
				float newVersion = jsonDataNew["Version"].AsFloat;

				if (oldVersion < newVersion)
				{
					// The false argument truncates the file, so the new JSON replaces the old text
					// instead of being appended to it.
					StreamWriter sw = new StreamWriter(fileSource, false);
					sw.Write(jsonDataNew.ToString());
					sw.Close();
				}
			}
		}
		catch (Exception)
		{
			throw;
		}
	}


	/// <summary>
	/// The steps run in a set order. Characters, schools and spells must exist before the player is
	/// created, and the opened-ID lists look items up by ID, so their lists must already be filled.
	/// CheckContentRefresh needs the locations, the player and _dataCurrentLevel. Only file access
	/// sits inside the try block, so an unknown enum ID in the JSON makes Enum.Parse throw later
	/// and stops the load.
	/// </summary>
	public void InitContent()
	{

        PanelRewards.LoadRewards();


		string inputJson = string.Empty;

		string fileSource = Application.persistentDataPath + "/DataGame.txt";

		JSONNode jsonData;

		// If opening, reading or parsing the cache throws, the catch below falls back to the
		// bundled resource and does not rewrite the file.
		try
		{
			if (!File.Exists(fileSource))
			{
				// On first run the bundled text is copied into the cache, so the next launch and
				// CheckAndReplace have a stored Version to compare against.
				TextAsset file = (TextAsset)Resources.Load("Data/Data");
				inputJson = file.text;

				jsonData = JSON.Parse(inputJson);
				
				StreamWriter sw = File.CreateText(fileSource);
				sw.WriteLine(inputJson);
				sw.Close();
			}

			else
			{
				StreamReader sr = new StreamReader(fileSource);
				inputJson = sr.ReadToEnd();
				sr.Close();

				jsonData = JSON.Parse(inputJson);
			}

		}

		catch (Exception)
		{
			TextAsset file = (TextAsset)Resources.Load("Data/Data");
			inputJson = file.text;

			jsonData = JSON.Parse(inputJson);
		}

		
		// Sends the raw Version node, converted to its string form, as an analytics dimension.
		ManagerAnalytics.Analytics_SetDimention(jsonData["Version"]);

		//"Chests": [
		this.arrayChests = new List<DataChest>();

		// RateRewardCharId is required. A missing or unknown value makes Enum.Parse throw and the
		// rest of the load never runs.
		_rateRewardCharId = (Chars)Enum.Parse(typeof(Chars), jsonData["RateRewardCharId"]);

		if (jsonData["WandSpeed"] != null)
		{
			_wandSpeed = jsonData["WandSpeed"].AsFloat;
		}


		Chests chestID;
		ChestType chestType;

		JSONArray rewardsArray;

		JSONArray arrayChests = jsonData["Chests"].AsArray;

		DataChest dataChest;
		DataReward dataReward;

		// Each chest is created first, and its reward entries are added to it afterwards. Each
		// entry has a type, a value ID, a min–max range and a possibility value.
		foreach (JSONNode chest in arrayChests)
		{
			
			chestID = (Chests)Enum.Parse(typeof(Chests), (string)chest["chestID"]);
			chestType = (ChestType)Enum.Parse(typeof(ChestType), (string)chest["chestType"]);

			dataChest = DataChest.Create(chestID, chestType, (string)chest["name"],
										   chest["level"].AsInt,
										   chest["priceInCoins"].AsInt, chest["priceInCristals"].AsInt
				);


			//....................
			rewardsArray = chest["rewards"].AsArray;

			foreach (JSONNode dt in rewardsArray)
			{
				dataReward = DataReward.Create((RewardTypes)Enum.Parse(typeof(RewardTypes), (string)dt["rewardType"]),
		(RewardValues)Enum.Parse(typeof(RewardValues), (string)dt["valueID"]),
					dt["min"].AsInt, dt["max"].AsInt, dt["possibility"].AsInt);

				dataChest.AddReward(dataReward);
			}
			//....................

			this.arrayChests.Add(dataChest);

			
		}

		//"Locations": [
	    arrayLocations = new List<DataLocation>();


		Chars charID;

		DataTask dataTask;

		DataLocation dataLocation;
		JSONArray tasksArray, charsArray;

		JSONArray arrayLocation = jsonData["Locations"].AsArray;

		// Each location gets its task templates, tied to its own LocationID, and a list of
		// characters with possibility values. SetTasks later draws the live task from the
		// templates.
		foreach (JSONNode location in arrayLocation)
		{
			WandState wandState = (WandState)Enum.Parse(typeof(WandState), (string)location["wandState"]);

			dataLocation = DataLocation.Create((string)location["locationID"], wandState, (string)location["name"],
										   location["level"].AsInt,
										   location["priceInCoins"].AsInt, location["priceInCristals"].AsInt
				);

			tasksArray = location["tasks"].AsArray;

			foreach (JSONNode task in tasksArray)
			{
				chestID = (Chests)Enum.Parse(typeof(Chests), (string)task["chestID"]);
				charID = (Chars)Enum.Parse(typeof(Chars), (string)task["enemyID"]);

				dataTask = DataTask.Create(dataLocation.LocationID, task["levelMin"].AsInt,
										   task["levelMax"].AsInt, task["enemyTotalCount"].AsInt,
										   charID, chestID
					);

				dataLocation.AddTask(dataTask);
			}

			//.....................
			charsArray = location["chars"].AsArray;

			foreach (JSONNode dt in charsArray)
			{
				charID = (Chars)Enum.Parse(typeof(Chars), (string)dt["enemyID"]);
				
				dataLocation.AddChar(charID, dt["possibility"].AsInt);
			}
			//.....................

			this.arrayLocations.Add(dataLocation);

		}


        //"Spells": [
        arraySpells = new List<DataSpell>();

		Spells spellID;

		JSONArray arraySpell = jsonData["Spells"].AsArray;

		foreach (JSONNode spell in arraySpell)
		{
			spellID = (Spells)Enum.Parse(typeof(Spells), (string)spell["spellID"]);

			this.arraySpells.Add(DataSpell.Create(spellID, (string)spell["name"],
										   spell["level"].AsInt,
										   spell["priceInCoins"].AsInt, spell["priceInCristals"].AsInt
				));
		}



		//"Wands": [
		arrayWands = new List<DataWand>();

		Wands wandID;

		JSONArray arrayWand = jsonData["Wands"].AsArray;

		foreach (JSONNode wand in arrayWand)
		{
			wandID = (Wands)Enum.Parse(typeof(Wands), (string)wand["wandID"]);

			this.arrayWands.Add(DataWand.Create(wandID, (string)wand["name"],
										   wand["level"].AsInt,
										   wand["priceInCoins"].AsInt, wand["priceInCristals"].AsInt
				));
		}


		//"ShopCoins": [		
		_arrayDataShopCoins = new List<DataShopCoins>();

		ShopCoins shopCoinsID;

		JSONArray _arrayShopCoins = jsonData["ShopCoins"].AsArray;

		foreach (JSONNode shopCoins in _arrayShopCoins)
		{
			shopCoinsID = (ShopCoins)Enum.Parse(typeof(ShopCoins), (string)shopCoins["shopCoinsID"]);

			this._arrayDataShopCoins.Add(DataShopCoins.Create(shopCoinsID, shopCoins["coins"].AsInt, shopCoins["crystals"].AsInt
				));
		}


		//"Chars": [
		this.arrayCharsAll = new List<DataChar>();
		this.arrayCharsShop = new List<DataChar>();


		Spells defaultSpellID;
		Schools schoolID;

		JSONArray arrayChar = jsonData["Chars"].AsArray;

		DataChar chr;

		// A character always goes into arrayCharsAll and also into arrayCharsShop when inShop is
		// true. GetCharByID searches arrayCharsAll, so characters kept out of the shop can still
		// be looked up.
		foreach (JSONNode character in arrayChar)
		{
			charID = (Chars)Enum.Parse(typeof(Chars), (string)character["charID"]);
			wandID = (Wands)Enum.Parse(typeof(Wands), (string)character["defaultWandID"]);
			defaultSpellID = (Spells)Enum.Parse(typeof(Spells), (string)character["defaultSpellID"]);
			schoolID = (Schools)Enum.Parse(typeof(Schools), (string)character["schoolID"]);

			chr = DataChar.Create(charID, wandID, defaultSpellID, schoolID, (string)character["name"],
										   character["level"].AsInt,
										   character["priceInCoins"].AsInt, character["priceInCristals"].AsInt, character["inShop"].AsBool
				);

			if (chr.InShop)
			{
				this.arrayCharsShop.Add(chr);	
			}

			this.arrayCharsAll.Add(chr);	
		}


        //"Levels": [
        _arrayLevels = new List<DataLevel>();

		DataLevel dataLevel;

		JSONArray chestTempArray;

		JSONArray arrayLevel = jsonData["Levels"].AsArray;

		foreach (JSONNode level in arrayLevel)
		{
			chestTempArray = level["chests"].AsArray;

			// The level's raw chests JSON array is handed to DataLevel as it is, without being
			// parsed here.
			dataLevel = DataLevel.Create(level["level"].AsInt, level["towerCount"].AsInt, chestTempArray);


			this._arrayLevels.Add(dataLevel);
		}



		//"Schools":[
		_arraySchools = new List<DataSchool>();

		JSONArray arraySchool = jsonData["Schools"].AsArray;

		foreach (JSONNode sch in arraySchool)
		{
			this._arraySchools.Add(DataSchool.Create((Schools)Enum.Parse(typeof(Schools), (string)sch["schoolID"]),
													 (Chars)Enum.Parse(typeof(Chars), (string)sch["defaultCharID"]), sch["text"]));

		}


		//"Enemies":[
		this._arrayEnemies = new List<DataEnemy>();

		JSONArray _arrayEne = jsonData["Enemies"].AsArray;

		foreach (JSONNode item in _arrayEne)
		{
			charID = (Chars)Enum.Parse(typeof(Chars), (string)item["charID"]);
			wandID = (Wands)Enum.Parse(typeof(Wands), (string)item["wandID"]);
			spellID = (Spells)Enum.Parse(typeof(Spells), (string)item["spellID"]);

			this._arrayEnemies.Add(DataEnemy.Create(charID, wandID, spellID));
		}



		//"ChestsForAds": [
		_arrayDataChestsForAds = new List<DataChestsForAds>();

		JSONArray _arrayCFA = jsonData["ChestsForAds"].AsArray;

		foreach (JSONNode chs in _arrayCFA)
		{
			chestID = (Chests)Enum.Parse(typeof(Chests), (string)chs["chestID"]);

			this._arrayDataChestsForAds.Add(DataChestsForAds.Create(chestID, chs["possibility"].AsInt));
		}


        //"AdTimes": [
        this.arrayAdTimes = new List<float>();

		JSONArray _arrayAdTimes = jsonData["AdTimes"].AsArray;

		foreach (JSONNode item in _arrayAdTimes)
		{
			// Each ad time is read as an integer and stored in the float list.
			this.arrayAdTimes.Add(item.AsInt);
		}

		//"OneCrystalInCoins":

		this._oneCrystalInCoins = jsonData["OneCrystalInCoins"].AsInt;
		//--------------

		//player
		if (PlayerPrefs.GetString("PlayerSchool") != string.Empty)
		{
			this._dataPlayer = new DataPlayer();
			this._dataPlayer.InitContent();
		}
		else
		{
			this._dataPlayer = DataPlayer.Create();
			CreatePlayer(Schools.SCHOOL_1);
		}

		//"Boosts": [
		JSONArray arrBoosts = jsonData["Boosts"].AsArray;

		// Boosts are attached to the player, so this loop has to come after _dataPlayer is
		// assigned.
		foreach (JSONNode boost in arrBoosts)
		{
			this._dataPlayer.AddBoost((Boosts)Enum.Parse(typeof(Boosts), (string)boost["boostID"]),
				(string)boost["name"], boost["priceInCoins"].AsInt);
		}


		//"Main":

		JSONNode _main = jsonData["Main"];

		//-------------OpenedChars
		{
			// op.ToString() gives the JSON-quoted text, and splitting on the quote character takes
			// the part between the first pair of quotes. For example, a node holding abc prints as
			// "abc", which splits into an empty string, abc and an empty string, so element 1 is
			// abc. Every listed ID has to exist, because a failed lookup returns null and the
			// following Open call throws.
			JSONArray arrOpenedChars = _main["OpenedChars"].AsArray;

			string openID;
			foreach (JSONNode op in arrOpenedChars)
			{
				openID = op.ToString();
				openID = openID.Split('"')[1];

				charID = (Chars)Enum.Parse(typeof(Chars), openID);

				chr = this.GetCharByID(charID);

				chr.Open();
			}
		}
		//-------------OpenedLocations
		{
			// Same quote-stripping as above. The text is used directly as the location ID, with no
			// enum parse.
			JSONArray arrOpenedLocations = _main["OpenedLocations"].AsArray;

			string openID;
			foreach (JSONNode op in arrOpenedLocations)
			{
				openID = op.ToString();

				openID = openID.Split('"')[1];

				dataLocation = this.GetLocationByID(openID);

				dataLocation.Open();
			}
		}
		//-------------OpenedSpells
		{
			JSONArray arrOpenedSpells = _main["OpenedSpells"].AsArray;

			string openID;
			foreach (JSONNode op in arrOpenedSpells)
			{
				openID = op.ToString();

				openID = openID.Split('"')[1];

				DataSpell dtSpell = this.GetSpellByID((Spells)Enum.Parse(typeof(Spells), openID));

				dtSpell.Open();
			}
		}


		//"GameParams":
		JSONNode _gameParams = jsonData["GameParams"];


		// These values replace the serialized defaults, so the inspector numbers stop mattering
		// once content has loaded.
		this._winCoinsMinHeadShot = _gameParams["MinHeadShot"].AsInt;
		this._winCoinsMaxHeadShot = _gameParams["MaxHeadShot"].AsInt;
		this._winCoinsMinBodyShot = _gameParams["MinBodyShot"].AsInt;
		this._winCoinsMaxBodyShot = _gameParams["MaxBodyShot"].AsInt;
		this._winCoinsBonusStartAt = _gameParams["WinCoinsBonusStartAt"].AsInt;
		this._winCoinsBonusMult = _gameParams["WinCoinsBonusMult"].AsFloat;
		this._reviveCoins = _gameParams["ReviveCoins"].AsInt;



		//--------------
		//Version
		float versionServer = jsonData["Version"].AsFloat;
		// The stored DataVersion is only ever raised here, never lowered. UpdateData compares
		// against it to skip server data that is not newer.
		if (PlayerPrefs.GetFloat("DataVersion") < versionServer)
		{
			PlayerPrefs.SetFloat("DataVersion", versionServer);
		}



		//--------------
		if (PlayerPrefs.GetString("CurrentLocation") == string.Empty)
		{
			_locationID = arrayLocations[0].LocationID;
			PlayerPrefs.SetString("CurrentLocation", _locationID);
		}
		else
		{
			_locationID = PlayerPrefs.GetString("CurrentLocation");		
		}
		//--------------
		_hasAtLeastOneInApp = (PlayerPrefs.GetInt("HasAtLeastOneInApp") == 1);



		// Must be created before CheckContentRefresh, which may call ClearAll on it during a daily
		// reset.
		_dataCurrentLevel = DataCurrentLevel.Create();

		CheckContentRefresh();






		//--------------
		_arrayDataInAppAction = new List<DataInAppAction>();

		DataInAppAction data;


		//=================
		//Gems
		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS1, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 80);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS2, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 500);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS3, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 1200);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS4, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 2500);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS5, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 6500);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.ITEM_GEMS6, false);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 14000);
		_arrayDataInAppAction.Add(data);


		//=================
		//Packs
		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_GEMS1, true);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 1350);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLLOCATIONS, true);
		data.AddDataPrice(RewardTypes.AllLocation, RewardValues.NONE, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLCHARS, true);
		data.AddDataPrice(RewardTypes.AllChars, RewardValues.NONE, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLSPELLS, true);
		data.AddDataPrice(RewardTypes.AllSpells, RewardValues.NONE, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_PRMBSTS, true);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_X2, 0);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_BIGWAND, 0);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_POWERSHOT, 0);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_SHIELD, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_HRQDCH, true);
		data.AddDataPrice(RewardTypes.ItemChar, RewardValues.harryquidditch, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.Permanent_2X, false);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_X2, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.Permanent_BIGWAND, false);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_BIGWAND, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.Permanent_POWERSHOOT, false);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_POWERSHOT, 0);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.Permanent_SHIELD, false);
		data.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_SHIELD, 0);
		_arrayDataInAppAction.Add(data);

		// This product gives three rewards in one purchase: ad removal, 100 crystals and 2000
		// coins.
		data = DataInAppAction.Create(InAppProduct.PACK_REMOVEADS, false);
		data.AddDataPrice(RewardTypes.REMOVE_ADS, RewardValues.NONE, 0);
		data.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 100);
		data.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 2000);
		_arrayDataInAppAction.Add(data);

		// REVIVE_PURCHASE1 also removes ads; REVIVE_PURCHASE2 below gives only the same 3000
		// coins.
		data = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASE1, false);
		data.AddDataPrice(RewardTypes.REMOVE_ADS, RewardValues.NONE, 0);
		data.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 3000);
		_arrayDataInAppAction.Add(data);

		data = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASE2, false);
		data.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 3000);
		_arrayDataInAppAction.Add(data);


		data = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASECOINS, false);
		data.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 800);
		_arrayDataInAppAction.Add(data);
		//=================
	}

	public DataChar CreatePlayer(Schools schoolID)
	{
		// The school must exist, because a missing one returns null and the next line then throws.
		DataSchool ds = this.GetSchoolByID(schoolID);
		DataChar dc = this.GetCharByID(ds.DefaultCharID);

		// The starting spell is the first spell in arraySpells order whose state is Opened. If
		// none is opened, it falls back to s04.
		Spells spellID = Spells.s04;
		for (int i = 0; i < arraySpells.Count; i++)
		{
			if (arraySpells[i].ProductState == ProductStates.Opened)
			{
				spellID = arraySpells[i].SpellID;
				break;
				
			}
		}
		
		this._dataPlayer.SetFirstData(schoolID, dc.CharID, spellID);


		return dc;
	}

	/// <summary>
	/// Collects shop characters that are still Closed and whose level lies in [levelMin, levelMax],
	/// both ends included, then returns one of them chosen evenly at random. It returns null when
	/// none match. For example, with min 2 and max 4, levels 2, 3 and 4 all qualify.
	/// </summary>
	public DataChar GetRandomCharInRange(int levelMin, int levelMax)
	{
		List<DataChar> arrayDataChars = new List<DataChar>();

		DataChar data;

		for (int i = 0; i < this.arrayCharsShop.Count; i++)
		{
			data = this.arrayCharsShop[i];

			if (data.InShop && (levelMin <= data.Level && data.Level <= levelMax) && data.ProductState == ProductStates.Closed)
			{
				arrayDataChars.Add(data);
			}
		}

		if (0 < arrayDataChars.Count)
		{
			// The integer overload of Random.Range excludes its upper bound, so the index always
			// falls in 0..Count-1.
			return arrayDataChars[UnityEngine.Random.Range(0, arrayDataChars.Count)];
		}

		return null;
	}

	/// <summary>
	/// Same inclusive-range, Closed-only, even random pick as for characters, but over all wands,
	/// since wands have no shop flag.
	/// </summary>
	public DataWand GetRandomWandInRange(int levelMin, int levelMax)
	{
		List<DataWand> arrayDataWands = new List<DataWand>();

		DataWand data;

		for (int i = 0; i < this.arrayWands.Count; i++)
		{
			data = this.arrayWands[i];

			if ((levelMin <= data.Level && data.Level <= levelMax) && data.ProductState == ProductStates.Closed)
			{
				arrayDataWands.Add(data);
			}
		}


		if (0 < arrayDataWands.Count)
		{
			return arrayDataWands[UnityEngine.Random.Range(0, arrayDataWands.Count)];
		}

		return null;
	}

	/// <summary>
	/// Same inclusive-range, Closed-only, even random pick over all spells.
	/// </summary>
	public DataSpell GetRandomSpellInRange(int levelMin, int levelMax)
	{
		List<DataSpell> arrayDataSpells = new List<DataSpell>();

		DataSpell data;

		for (int i = 0; i < this.arraySpells.Count; i++)
		{
			data = this.arraySpells[i];

			if ((levelMin <= data.Level && data.Level <= levelMax) && data.ProductState == ProductStates.Closed)
			{
				arrayDataSpells.Add(data);
			}
		}


		if (0 < arrayDataSpells.Count)
		{
			return arrayDataSpells[UnityEngine.Random.Range(0, arrayDataSpells.Count)];
		}

		return null;
	}
	
	/// <summary>
	/// Returns CAN_BUY if coins alone cover the price. Otherwise it checks whether the player's
	/// crystals, at the exchange rate, cover the shortfall. For example, with price 500, 300 coins,
	/// 5 crystals and a rate of 50, the shortfall is 200 and the crystals are worth 250, so the
	/// result is CAN_EXCHANGE.
	/// </summary>
	public BuyState TryToBuyByCoins(int coins)
	{
		if (coins <= Player.Coins)
		{
			return BuyState.CAN_BUY;
		}

		int needCoins = coins - Player.Coins;
		int crystalsInCoins = this._oneCrystalInCoins * Player.Crystals;
		
		if (needCoins <= crystalsInCoins)
		{
			return BuyState.CAN_EXCHANGE;
		}

		return BuyState.NO_MONEY;
	}

	/// <summary>
	/// Crystal prices are never exchanged from coins, so the only results are CAN_BUY and NO_MONEY.
	/// </summary>
	public BuyState TryToBuyByCrystals(int crystals)
	{
		if (crystals <= Player.Crystals)
		{
			return BuyState.CAN_BUY;
		}

		return BuyState.NO_MONEY;
	}


	/// <summary>
	/// [0] - count crystals for exchange
	/// [1] - cont coins for buy
	/// </summary>
	/// <param name="coins"></param>
	/// <returns></returns>
	public int[] WantExchange(int coins)
	{
		// Only the shortfall is converted, and it is rounded up to whole crystals. With 300 coins,
		// a price of 520 and a rate of 50, the shortfall is 220, which is 4 crystals with 20 left
		// over, so it rounds up to 5 crystals giving 250 coins. If the price is at or below the
		// balance, both results come out zero or negative.
		coins -= Player.Coins;

		int exchange = coins / this._oneCrystalInCoins;
		int remainder = coins % this._oneCrystalInCoins;

		if (0 < remainder)
		{
			exchange++;
		}

		int coinsRem = this._oneCrystalInCoins * exchange;

		return new int[] { exchange, coinsRem };
	}

	/// <summary>
	/// The player's level goes up first. The loops compare against the new value, so every Closed
	/// character, wand or spell at or below that level gets MakeNew.
	/// </summary>
	public void LevelUp()
	{
		Player.AddLevel(1);

		// Tells the current-level tracker about the new level before the shop items are updated.
		this._dataCurrentLevel.SetNewLevel(Player.Level);

		for (int i = 0; i < arrayCharsShop.Count; i++)
		{
			if ((arrayCharsShop[i].Level <= Player.Level) && (arrayCharsShop[i].ProductState == ProductStates.Closed))
			{
				arrayCharsShop[i].MakeNew();
			}
		}

		for (int i = 0; i < arrayWands.Count; i++)
		{
			if ((arrayWands[i].Level <= Player.Level) && (arrayWands[i].ProductState == ProductStates.Closed))
			{
				arrayWands[i].MakeNew();
			}
		}

		for (int i = 0; i < arraySpells.Count; i++)
		{
			if ((arraySpells[i].Level <= Player.Level) && (arraySpells[i].ProductState == ProductStates.Closed))
			{
				arraySpells[i].MakeNew();
			}
		}
	}

	public DataCurrentLevel CurrentLevel
	{
		get
		{
			return this._dataCurrentLevel;
		}
	}



	/// <summary>
	/// Calls IncreaseShow on every shop character, whether or not it is new. NewChars below counts
	/// how many report IsNew.
	/// </summary>
	public void ShowChars()
	{
		for (int i = 0; i < this.arrayCharsShop.Count; i++)
		{
			this.arrayCharsShop[i].IncreaseShow();
		}
	}

	public int NewChars
	{
		get
		{
			int count = 0;

			for (int i = 0; i < this.arrayCharsShop.Count; i++)
			{
				if (this.arrayCharsShop[i].IsNew)
				{
					count++;
				}
			}

			return count;
		}
	}


	public void ShowWands()
	{
		for (int i = 0; i < this.arrayWands.Count; i++)
		{
			this.arrayWands[i].IncreaseShow();
		}
	}

	public int NewWands
	{
		get
		{
			int count = 0;

			for (int i = 0; i < this.arrayWands.Count; i++)
			{
				if(this.arrayWands[i].IsNew)
				{
					count++;
				}
			}

			return count;
		}

	}

	public void ShowSpells()
	{
		for (int i = 0; i < this.arraySpells.Count; i++)
		{
			this.arraySpells[i].IncreaseShow();
		}
	}

	public int NewSpells
	{
		get
		{
			int count = 0;

			for (int i = 0; i < this.arraySpells.Count; i++)
			{
				if (this.arraySpells[i].IsNew)
				{
					count++;
				}

			}

			return count;
		}

	}

	//-------------------------

	public void SetCurrentLocation(string locationID)
	{
		// The ID is stored without any check. CurrentLocation returns null if no location has this
		// ID.
		_locationID = locationID;

		PlayerPrefs.SetString("CurrentLocation", _locationID);
	}

	public string CurrentLocationID
	{
		get
		{
			return _locationID;
		}
	}

	public float WandSpeed
	{
		get
		{
			return _wandSpeed;
		}
	}

	//-------------------------
	private void CheckContentRefresh()
	{
		// Both times are the local clock's reading in seconds measured from the epoch. Nothing
		// converts to UTC, so the comparison is purely on the device's wall clock.
		DateTime _dt = System.DateTime.Now;
		TimeSpan _currentTime = _dt.Subtract(new DateTime(1970, 1, 1));

		// On first run the stamp is 0, so tasks are assigned without clearing the current-level
		// data.
		if (PlayerPrefs.GetInt("LastTimeStemp") == 0)
		{
			this.SetTasks();
		}
		else
		{
			// Получили время, которое волялось бызой.
			int lastTimeStemp = PlayerPrefs.GetInt("LastTimeStemp");

			// Создали постоянное время, которе ставится в четыре часа утра(тихое время работы игроков).
			DateTime _dtReset = new DateTime(_dt.Year, _dt.Month, _dt.Day, 4, 0, 0, DateTimeKind.Local);
			// A refresh happens when today's 04:00 has already passed and the saved stamp is
			// earlier than it. For example, a stamp from the previous evening and a current time
			// of 09:00 trigger a refresh. A stamp from 05:00 today does not. Before 04:00 nothing
			// refreshes, even if the last stamp is several days old.
			TimeSpan _resetTime = _dtReset.Subtract(new DateTime(1970, 1, 1));



			// Если не было времени(игра впервые), или время, которое было записано в 4 утра, между часами устройства то ..
			if (lastTimeStemp == 0 || (_resetTime.TotalSeconds < _currentTime.TotalSeconds && _resetTime.TotalSeconds > lastTimeStemp))
			{
				//Дём новые задания
				this.SetTasks();

				//обновляем "Current" данные
				this._dataCurrentLevel.ClearAll();
			}
		}

		// The stamp is written on every call, so a reset fires at most once per 04:00 boundary.
		PlayerPrefs.SetInt("LastTimeStemp", (int)_currentTime.TotalSeconds);
	}

    /// <summary>
    /// Unlike SetTasks, this clears every location's live task whatever its state. With nothing
    /// counted as active, up to three new tasks are then assigned.
    /// </summary>
    public void NewTasksForTest()
    {
		int doingTaskCount = 0;

		DataLocation dtLocation;

		for (int i = 0; i < arrayLocations.Count; i++)
        {
			dtLocation = arrayLocations[i];

            dtLocation.ClearLiveTask();
        }


        /////---------------
        int newTaskCount = 4 - doingTaskCount;

        if(newTaskCount == 4)
        {
            newTaskCount--;
        }
        /////---------------

        bool level0Create = false;

        List<DataLocation> _arrOpenedPassive = new List<DataLocation>();

        if (0 < newTaskCount)
        {

            for (int i = 0; i < arrayLocations.Count; i++)
            {
                dtLocation = arrayLocations[i];

                if (dtLocation.ProductState == ProductStates.Opened &&
                            dtLocation.DataLiveTask.State == TaskState.PASSIVE)
                {
                    _arrOpenedPassive.Add(dtLocation);
                }
                else if (dtLocation.ProductState == ProductStates.Closed &&
                            dtLocation.DataLiveTask.State == TaskState.PASSIVE && !level0Create)
                {
                    dtLocation.ActivateNewTask(_dataPlayer.Level);
                    newTaskCount--;

                    level0Create = true;
                }
            }

            for (; newTaskCount > 0 && _arrOpenedPassive.Count != 0; newTaskCount--)
            {
                int rand = UnityEngine.Random.Range(0, _arrOpenedPassive.Count);

                _arrOpenedPassive[rand].ActivateNewTask(_dataPlayer.Level);
                _arrOpenedPassive.RemoveAt(rand);
            }
        }
    }

	/// <summary>
	/// Counts locations with an ACTIVE task and clears those that are IDLE or FINISHED. It then
	/// fills the gap up to four, capped at three when none are active. For example, 1 active gives
	/// 3 new tasks, 0 active also gives 3, and 4 or more active give none. The first Closed passive
	/// location in list order takes one task. The rest go to randomly chosen Opened passive
	/// locations, with no location used twice.
	/// </summary>
	public void SetTasks()
	{
		int doingTaskCount = 0;

		DataLocation dtLocation;

		for (int i = 0; i < arrayLocations.Count; i++)
		{
			dtLocation = arrayLocations[i];

			if (dtLocation.DataLiveTask.State == TaskState.ACTIVE)
			{
				doingTaskCount++;
			}
			else if (dtLocation.DataLiveTask.State == TaskState.IDLE ||
						dtLocation.DataLiveTask.State == TaskState.FINISHED)
			{
				dtLocation.ClearLiveTask();
			}
		}
		//---------------
		int newTaskCount = 4 - doingTaskCount;

		// The four-minus-active rule would give four tasks when nothing is active; this step
		// lowers that to three.
		if(newTaskCount == 4)
		{
            newTaskCount--;
		}
		//---------------

	    bool level0Create = false;

		List<DataLocation> _arrOpenedPassive = new List<DataLocation>();

		if (0 < newTaskCount)
        {

			for (int i = 0; i < arrayLocations.Count; i++)
			{
				dtLocation = arrayLocations[i];

                if (dtLocation.ProductState == ProductStates.Opened &&
							dtLocation.DataLiveTask.State == TaskState.PASSIVE)
				{
					_arrOpenedPassive.Add(dtLocation);
				}
                else if (dtLocation.ProductState == ProductStates.Closed &&
                            dtLocation.DataLiveTask.State == TaskState.PASSIVE && !level0Create)
                {
					dtLocation.ActivateNewTask(_dataPlayer.Level);
					newTaskCount--;
                    
					level0Create = true;
                }
			}

			// Stops when the count runs out or there are no more Opened passive locations, so
			// fewer tasks than the count may be assigned.
			for (; newTaskCount > 0 && _arrOpenedPassive.Count != 0; newTaskCount--)
            {
                int rand = UnityEngine.Random.Range(0, _arrOpenedPassive.Count);

				_arrOpenedPassive[rand].ActivateNewTask(_dataPlayer.Level);
				_arrOpenedPassive.RemoveAt(rand);
            }
        }
    }

    /// <summary>
    /// Applies newer server content onto the objects already loaded, looking each one up by ID.
    /// Chests, locations, spells, wands, characters and schools have to already exist, because a
    /// null lookup makes the SetData call throw. Coin packs and levels are null-checked and
    /// skipped. Items left out of the new JSON keep their old data. Enemies, ad chests and ad times
    /// are rebuilt in full. The cache file is not written here.
    /// </summary>
    public void UpdateData(string jsonString)
    {
        JSONNode jsonData = JSON.Parse(jsonString);

        float versionServer = jsonData["Version"].AsFloat;
        float versionLocal = PlayerPrefs.GetFloat("DataVersion");

        if (versionServer <= versionLocal)
        {
            return;
        }


        // The version is saved before any data is applied. If parsing throws partway through, the
        // same version is still treated as applied and will be skipped next time.
        PlayerPrefs.SetFloat("DataVersion", versionServer);

        char[] spliter = { '_' };


        //"Chests": [
        

        Chests chestID;

        JSONArray rewardsArray;
        JSONArray arrayChests = jsonData["Chests"].AsArray;

        DataChest dataChest;
        DataReward dataReward;

        foreach (JSONNode chest in arrayChests)
        {
            chestID = (Chests)Enum.Parse(typeof(Chests), (string)chest["chestID"]);

            dataChest = GetChestByID(chestID);

            //-----------
            string colorStr = (string)chest["colorWood"];

            // Colours come as underscore-separated 0–255 components. For example, 255_128_0 splits
            // into three numbers and becomes (1, about 0.502, 0). The three-argument Color
            // constructor leaves alpha at 1.
            string[] _arrCol = colorStr.Split(spliter);

            Color _colorWood = new Color(
                Convert.ToInt32(_arrCol[0]) / 255.0f,
                Convert.ToInt32(_arrCol[1]) / 255.0f,
                Convert.ToInt32(_arrCol[2]) / 255.0f);

            colorStr = (string)chest["colorFrame"];

            _arrCol = colorStr.Split(spliter);

            Color _colorFrame = new Color(
                Convert.ToInt32(_arrCol[0]) / 255.0f,
                Convert.ToInt32(_arrCol[1]) / 255.0f,
                Convert.ToInt32(_arrCol[2]) / 255.0f);
            //-----------

            dataChest.SetData((string)chest["image"], _colorWood, _colorFrame, (string)chest["name"],
                                           chest["level"].AsInt,
                                           chest["priceInCoins"].AsInt, chest["priceInCristals"].AsInt
                );

            //....................
            dataChest.ClearRewards();

            rewardsArray = chest["rewards"].AsArray;

            foreach (JSONNode dt in rewardsArray)
            {
                dataReward = DataReward.Create((RewardTypes)Enum.Parse(typeof(RewardTypes), (string)dt["rewardType"]),
        (RewardValues)Enum.Parse(typeof(RewardValues), (string)dt["valueID"]),
                    dt["min"].AsInt, dt["max"].AsInt, dt["possibility"].AsInt);

                dataChest.AddReward(dataReward);
            }
            //....................

        }

        //"Locations": [


        Chars charID;

        DataTask dataTask;

        DataLocation dataLocation;
        JSONArray tasksArray, charsArray;

        JSONArray arrayLocation = jsonData["Locations"].AsArray;

        foreach (JSONNode location in arrayLocation)
        {
            dataLocation = GetLocationByID((string)location["locationID"]);

            WandState wandState = (WandState)Enum.Parse(typeof(WandState), (string)location["wandState"]);

            dataLocation.SetData(wandState, (string)location["name"],
                                           location["level"].AsInt,
                                           location["priceInCoins"].AsInt, location["priceInCristals"].AsInt
                );
            // Task templates and character possibilities are both cleared before refilling, so
            // each location ends up exactly as listed in the new data.
            dataLocation.ClearTasks();

            tasksArray = location["tasks"].AsArray;

            foreach (JSONNode task in tasksArray)
            {
                chestID = (Chests)Enum.Parse(typeof(Chests), (string)task["chestID"]);
                charID = (Chars)Enum.Parse(typeof(Chars), (string)task["enemyID"]);

                dataTask = DataTask.Create(dataLocation.LocationID, task["levelMin"].AsInt,
                                           task["levelMax"].AsInt, task["enemyTotalCount"].AsInt,
                                           charID, chestID
                    );

                dataLocation.AddTask(dataTask);
            }

            //.....................
            dataLocation.ClearCharPossibilities();

            charsArray = location["chars"].AsArray;

            foreach (JSONNode dt in charsArray)
            {
                charID = (Chars)Enum.Parse(typeof(Chars), (string)dt["enemyID"]);

                dataLocation.AddChar(charID, dt["possibility"].AsInt);
            }
            //.....................

        }

        
        //"Spells": [

        DataSpell dataSpell;
        Spells spellID;

        JSONArray arraySpell = jsonData["Spells"].AsArray;

        foreach (JSONNode spell in arraySpell)
        {
            spellID = (Spells)Enum.Parse(typeof(Spells), (string)spell["spellID"]);

            dataSpell = GetSpellByID(spellID);

            dataSpell.SetData((string)spell["name"],
                                          spell["level"].AsInt,
                                          spell["priceInCoins"].AsInt, spell["priceInCristals"].AsInt
               );
        }


        //"Wands": [

        DataWand dataWand;
        Wands wandID;

        JSONArray arrayWand = jsonData["Wands"].AsArray;

        foreach (JSONNode wand in arrayWand)
        {
            wandID = (Wands)Enum.Parse(typeof(Wands), (string)wand["wandID"]);

            dataWand = GetWandByID(wandID);

            dataWand.SetData((string)wand["name"],
                                           wand["level"].AsInt,
                                           wand["priceInCoins"].AsInt, wand["priceInCristals"].AsInt
               );
        }


        //"ShopCoins": [		


        ShopCoins shopCoinsID;
        DataShopCoins dataShopCoins;

        JSONArray _arrayShopCoins = jsonData["ShopCoins"].AsArray;

        foreach (JSONNode shopCoins in _arrayShopCoins)
        {
            shopCoinsID = (ShopCoins)Enum.Parse(typeof(ShopCoins), (string)shopCoins["shopCoinsID"]);

            dataShopCoins = GetDataShopCoins(shopCoinsID);

            if (dataShopCoins != null)
            {
                dataShopCoins.SetData(shopCoins["coins"].AsInt, shopCoins["crystals"].AsInt);
            }
        }


        //"Chars": [
        Schools schoolID;

        JSONArray arrayChar = jsonData["Chars"].AsArray;

        DataChar chr;
        // Only the shop list is rebuilt; arrayCharsAll keeps every character. A character left out
        // of the new Chars array also drops out of the shop.
        this.arrayCharsShop = new List<DataChar>();

        foreach (JSONNode character in arrayChar)
        {
            charID = (Chars)Enum.Parse(typeof(Chars), (string)character["charID"]);

            chr = GetCharByID(charID);
            
            chr.SetData((string)character["name"],
                                           character["level"].AsInt,
                                           character["priceInCoins"].AsInt, character["priceInCristals"].AsInt,
                                           character["inShop"].AsBool
                );

            // The shop list is rebuilt, as at startup, from the updated inShop flags.
            if (chr.InShop)
            {
                this.arrayCharsShop.Add(chr);
            }
        }



        //--------------------------
        DataLevel dataLevel;

        JSONArray chestTempArray;

        JSONArray arrayLevel = jsonData["Levels"].AsArray;

        foreach (JSONNode level in arrayLevel)
        {
            chestTempArray = level["chests"].AsArray;

            // GetDataLevel returns null for a level number missing within the known range, and
            // that entry is skipped.
            dataLevel = GetDataLevel(level["level"].AsInt);

            if(dataLevel != null)
            {
                dataLevel.SetData(level["towerCount"].AsInt, chestTempArray);
            }
        }



        //"Schools":[
        JSONArray arraySchool = jsonData["Schools"].AsArray;
        DataSchool school;

        foreach (JSONNode sch in arraySchool)
        {
            schoolID = (Schools)Enum.Parse(typeof(Schools), (string)sch["schoolID"]);

            school = GetSchoolByID(schoolID);

            school.SetData((Chars)Enum.Parse(typeof(Chars), (string)sch["defaultCharID"]), sch["text"]);
        }


        //"Enemies":[
        this._arrayEnemies = new List<DataEnemy>();

        JSONArray _arrayEne = jsonData["Enemies"].AsArray;

        foreach (JSONNode item in _arrayEne)
        {
            charID = (Chars)Enum.Parse(typeof(Chars), (string)item["charID"]);
            wandID = (Wands)Enum.Parse(typeof(Wands), (string)item["wandID"]);
            spellID = (Spells)Enum.Parse(typeof(Spells), (string)item["spellID"]);

            this._arrayEnemies.Add(DataEnemy.Create(charID, wandID, spellID));
        }


        //"ChestsForAds": [
        _arrayDataChestsForAds = new List<DataChestsForAds>();

        JSONArray _arrayCFA = jsonData["ChestsForAds"].AsArray;

        foreach (JSONNode chs in _arrayCFA)
        {
            chestID = (Chests)Enum.Parse(typeof(Chests), (string)chs["chestID"]);

            this._arrayDataChestsForAds.Add(DataChestsForAds.Create(chestID, chs["possibility"].AsInt));
        }


        //"AdTimes": [
        this.arrayAdTimes = new List<float>();

        JSONArray _arrayAdTimes = jsonData["AdTimes"].AsArray;

        foreach (JSONNode item in _arrayAdTimes)
        {
            this.arrayAdTimes.Add(item.AsInt);
        }

        //"OneCrystalInCoins":
        this._oneCrystalInCoins = jsonData["OneCrystalInCoins"].AsInt;
        //--------------



        //"Boosts": [
        JSONArray arrBoosts = jsonData["Boosts"].AsArray;

        foreach (JSONNode boost in arrBoosts)
        {
            // UpdateBoost changes boosts the player already has, whereas InitContent uses
            // AddBoost.
            this._dataPlayer.UpdateBoost((Boosts)Enum.Parse(typeof(Boosts), (string)boost["boostID"]),
                (string)boost["name"], boost["priceInCoins"].AsInt);
        }


        //"GameParams": [


        JSONNode gm_Params = jsonData["GameParams"];

        //-------------
        this._winCoinsMinHeadShot = gm_Params["MinHeadShot"].AsInt;
        this._winCoinsMaxHeadShot = gm_Params["MaxHeadShot"].AsInt;
        this._winCoinsMinBodyShot = gm_Params["MinBodyShot"].AsInt;
        this._winCoinsMaxBodyShot = gm_Params["MaxBodyShot"].AsInt;
        this._winCoinsBonusStartAt = gm_Params["WinCoinsBonusStartAt"].AsInt;
        this._winCoinsBonusMult = gm_Params["WinCoinsBonusMult"].AsFloat;
        this._reviveCoins = gm_Params["ReviveCoins"].AsInt;
    }



    /// <summary>
    /// Linear scan that returns the first enemy with this character ID, or null.
    /// </summary>
    public DataEnemy GetDataEnemyByID(Chars charID)
	{
		for (int i = 0; i < this._arrayEnemies.Count; i++)
		{
			if (this._arrayEnemies[i].CharID == charID)
			{
				return this._arrayEnemies[i];
			}
		}

		return null;
	}

	/// <summary>
	/// For a level above the highest one stored, a new level is built from the highest with
	/// CreateCopyNext. For example, with levels 1–20 stored, a request for 25 is based on level 20.
	/// At or below the highest, only an exact match is returned, and a gap gives null.
	/// </summary>
	public DataLevel GetDataLevel(int level)
	{
		DataLevel dtBig = GetDataLevelBiggest();
		
		if (level <= dtBig.Level)
		{

			for (int i = 0; i < this._arrayLevels.Count; i++)
			{
				if (this._arrayLevels[i].Level == level)
				{
					return this._arrayLevels[i];
				}
			}
		}
		else
		{
			return DataLevel.CreateCopyNext(level, dtBig);
		}

		return null;
	}

	public DataLevel GetDataLevelBiggest()
	{
		// Indexes element 0 directly, so _arrayLevels must not be empty or this throws
		// ArgumentOutOfRangeException. On equal levels the earlier entry wins.
		DataLevel max = this._arrayLevels[0];
		for (int i = 1; i < this._arrayLevels.Count; i++)
		{
			if (max.Level < this._arrayLevels[i].Level)
			{
				max = this._arrayLevels[i];
			}
		}

		return max;
	}



	/// <summary>
	/// Linear scans like this one return the first match, or null when the ID is not present.
	/// </summary>
	public DataLocation GetLocationByID(string locationID)
	{
		for (int i = 0; i < arrayLocations.Count; i++)
		{
			if (arrayLocations[i].LocationID == locationID)
			{
				return arrayLocations[i];
			}
		}

		return null;
	}

	public DataLocation CurrentLocation
	{
		get
		{
			// Looked up again on each read, so it follows SetCurrentLocation and UpdateData. It
			// gives null when the saved ID matches no location.
			return GetLocationByID(_locationID);
		}
	}


	public DataChest GetChestByID(Chests chestID)
	{
		for (int i = 0; i < this.arrayChests.Count; i++)
		{
			if (arrayChests[i].ChestID == chestID)
			{
				return arrayChests[i];
			}
		}

		return null;
	}

	public DataChar GetCharByID(Chars charID)
	{
		for (int i = 0; i < this.arrayCharsAll.Count; i++)
		{
			if (arrayCharsAll[i].CharID == charID)
			{
				return arrayCharsAll[i];
			}
		}

		return null;
	}

	public DataSpell GetSpellByID(Spells spellID)
	{
		for (int i = 0; i < this.arraySpells.Count; i++)
		{
			if (arraySpells[i].SpellID == spellID)
			{
				return arraySpells[i];
			}
		}

		return null;
	}

	public DataWand GetWandByID(Wands wandID)
	{
		for (int i = 0; i < this.arrayWands.Count; i++)
		{
			if (arrayWands[i].WandID == wandID)
			{
				return arrayWands[i];
			}
		}

		return null;
	}

	public DataSchool GetSchoolByID(Schools schoolID)
	{
		for (int i = 0; i < this._arraySchools.Count; i++)
		{
			if (this._arraySchools[i].SchoolID == schoolID)
			{
				return this._arraySchools[i];
			}
		}

		return null;
	}

	public DataPlayer Player
	{
		get
		{
			return this._dataPlayer;
		}
	}

	/// <summary>
	/// The integer Random.Range excludes its maximum. With MinBodyShot 3 and MaxBodyShot 6, a body
	/// hit pays 3, 4 or 5 coins. Every place other than BODY uses the head-shot range.
	/// </summary>
	public int GetWinCoins(HitPlace place)
	{
		int randomCoins = 0;

		if (place == HitPlace.BODY)
		{
			randomCoins = UnityEngine.Random.Range(this._winCoinsMinBodyShot, this._winCoinsMaxBodyShot);
		}
		else if (place == HitPlace.HEAD)
		{
			randomCoins = UnityEngine.Random.Range(this._winCoinsMinHeadShot, this._winCoinsMaxHeadShot);
		}
		else
		{
			randomCoins = UnityEngine.Random.Range(this._winCoinsMinHeadShot, this._winCoinsMaxHeadShot);
		}

		return randomCoins;
	}

	public int BonusStartAt
	{
		get
		{
			return this._winCoinsBonusStartAt;
		}
	}

	public float BonusMult
	{
		get
		{
			return this._winCoinsBonusMult;
		}
	}

	public int ReviveCoins
	{
		get
		{
			// The base cost doubles with each revive already used. With a base of 50, ReviveCount
			// 0 gives 50, 1 gives 100 and 3 gives 400.
			return this._reviveCoins * (int)Mathf.Pow(2, this.Player.ReviveCount);
		}
	}

	/// <summary>
	/// Weighted pick in which each entry's possibility is its weight. With weights 5, 3 and 2 the
	/// total is 10. A roll of 0–4 picks the first entry, 5–7 the second and 8–9 the third. An entry
	/// with weight 0 is never picked. An empty list or a total of 0 returns NONE.
	/// </summary>
	public Chests GetRandomChestForAd()
	{
		int chestsCount = 0;

		for (int i = 0; i < this._arrayDataChestsForAds.Count; i++)
		{
			chestsCount += this._arrayDataChestsForAds[i].possibility;
		}

		int val = UnityEngine.Random.Range(0, chestsCount);

		chestsCount = 0;

		for (int i = 0; i < this._arrayDataChestsForAds.Count; i++)
		{
			chestsCount += this._arrayDataChestsForAds[i].possibility;

			if (val < chestsCount)
			{
				return this._arrayDataChestsForAds[i].chestID;
			}
		}

		return Chests.NONE;
	}

	/// <summary>
	/// Maps the nine listed chest IDs to the strings 1 through 9. Any other ID also returns 9.
	/// </summary>
	public string ChestIDToIndex(Chests chestID)
	{
		if(chestID == Chests.SILVER)
		{
			return "1";
		}
		else if (chestID == Chests.GOLD)
		{
			return "2";
		}
		else if (chestID == Chests.PURPLE)
		{
			return "3";
		}
		else if (chestID == Chests.characters1)
		{
			return "4";
		}
		else if (chestID == Chests.characters2)
		{
			return "5";
		}
		else if (chestID == Chests.charactersspells)
		{
			return "6";
		}
		else if (chestID == Chests.characterswands)
		{
			return "7";
		}
		else if (chestID == Chests.spells1)
		{
			return "8";
		}
		else if (chestID == Chests.spells2)
		{
			return "9";
		}

		return "9";
	}

	public void MakeBuy(string inAppID)
	{
		// The store's product ID is mapped to an InAppProduct, then to its action, which must
		// exist in _arrayDataInAppAction or MakeInAppAction gets null. The flag is saved only
		// after the rewards have been applied.
		DataInApp dataInApp = ManagerPurchase.Instance.GetDataInAppWithInAppID(inAppID);

		DataInAppAction dataInAppAction = this.GetDataInAppAction(dataInApp.inAppProduct);

		this.MakeInAppAction(dataInAppAction);

		_hasAtLeastOneInApp = true;
		PlayerPrefs.SetInt("HasAtLeastOneInApp", 1);
	}


	public DataInAppAction GetSpecificSpecialOffer()
	{
		DateTime _dt = System.DateTime.Now;

		DayOfWeek day = _dt.DayOfWeek;

		// Если сегодняшний день - Суббота, или Воскресенье.
		if (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday)
		{
			return null;
		}

		// Only reached on a Saturday or Sunday. On weekdays the method returns null without
		// changing the saved offer.
		DataInAppAction dataInAppAction;

		// The saved stamp is a whole day count from the epoch, truncated from TotalDays, and 0
		// means no offer has been picked yet.
		TimeSpan _currentTime = _dt.Subtract(new DateTime(1970, 1, 1));

		int dateSaved = PlayerPrefs.GetInt("SpecialLastTimeStemp");

		//first time
		if (dateSaved == 0)
		{
			dataInAppAction = GetRandomSpecialOffer();

			if (dataInAppAction == null)
			{
				return null;
			}

			PlayerPrefs.SetString("SpecialOfferID", dataInAppAction.product.ToString());
			PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)_currentTime.TotalDays);
		}
		else
		{
			// The same offer is kept for up to two days after its pick and changes after that. For
			// example, an offer saved on day N is reused on day N+2 and replaced on day N+3.
			int days = (int)_currentTime.TotalDays - dateSaved;

			if (days > 2)
			{
				dataInAppAction = GetRandomSpecialOffer();

				if (dataInAppAction == null)
				{
					return null;
				}

				PlayerPrefs.SetString("SpecialOfferID", dataInAppAction.product.ToString());
				PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)_currentTime.TotalDays);
			}
			else
			{
				string saveStr = PlayerPrefs.GetString("SpecialOfferID");

				InAppProduct product = (InAppProduct)Enum.Parse(typeof(InAppProduct), saveStr);

				dataInAppAction = GetDataInAppAction(product);

				// An offer the player has already bought, or one that no longer exists, is
				// replaced straight away, and the pick day is reset to today.
				if (dataInAppAction == null || dataInAppAction.IsPurchased)
				{
					dataInAppAction = GetRandomSpecialOffer();

					if (dataInAppAction == null)
					{
						return null;
					}

					PlayerPrefs.SetString("SpecialOfferID", dataInAppAction.product.ToString());
					PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)_currentTime.TotalDays);
				}
			}

		}


		return dataInAppAction;
	}

	/// <summary>
	/// Chooses evenly among the special packs not yet bought; six actions are created as special in
	/// InitContent. Returns null once all of them are bought.
	/// </summary>
	private DataInAppAction GetRandomSpecialOffer()
	{
		List<DataInAppAction> arraySpecialOffers = new List<DataInAppAction>();

		DataInAppAction data;

		for (int i = 0; i < this._arrayDataInAppAction.Count; i++)
		{
			data = this._arrayDataInAppAction[i];

			if (data.IsSpecial && !data.IsPurchased)
			{
				arraySpecialOffers.Add(data);
			}
		}



		if (0 == arraySpecialOffers.Count)
		{
			return null;
		}



		data = arraySpecialOffers[UnityEngine.Random.Range(0, arraySpecialOffers.Count)];

		return data;
	}

	public DataShopCoins GetDataShopCoins(ShopCoins shopCoinsID)
	{
		for (int i = 0; i < this._arrayDataShopCoins.Count; i++)
		{
			if(this._arrayDataShopCoins[i].shopCoinsID == shopCoinsID)
			{
				return this._arrayDataShopCoins[i];
			}
		}

		return null;
	}

	public DataInAppAction GetDataInAppAction(InAppProduct product)
	{
		for (int i = 0; i < this._arrayDataInAppAction.Count; i++)
		{
			if (this._arrayDataInAppAction[i].product == product)
			{
				return this._arrayDataInAppAction[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Applies every price entry of the action in order. Item rewards convert the RewardValues name
	/// into a Chars, Wands or Spells value, so the names must match or Enum.Parse throws. The All
	/// rewards open every entry in their list. Coin and crystal rewards add prc.value as given and
	/// log it with the store ID. Reward types with no branch here are skipped.
	/// </summary>
	public void MakeInAppAction(DataInAppAction dataInAppAction)
	{
		List<DataPrice> arrayDataPrice = dataInAppAction.ArrayDataPrice;

		for (int i = 0; i < arrayDataPrice.Count; i++)
		{
			DataPrice prc = arrayDataPrice[i];

			if (prc.rewardType == RewardTypes.ItemChar)
			{
				string chID = prc.rewardValueID.ToString();
				Chars charID = (Chars)Enum.Parse(typeof(Chars), chID);

				DataChar chr = GetCharByID(charID);

				chr.Open();
			}
			else if (prc.rewardType == RewardTypes.ItemWand)
			{
				string wdID = prc.rewardValueID.ToString();
				Wands wandID = (Wands)Enum.Parse(typeof(Wands), wdID);

				DataWand dataWand = GetWandByID(wandID);

				dataWand.Open();
			}
			else if (prc.rewardType == RewardTypes.ItemSpell)
			{
				string spID = prc.rewardValueID.ToString();
				Spells spellID = (Spells)Enum.Parse(typeof(Spells), spID);

				DataSpell dtSpell = GetSpellByID(spellID);

				dtSpell.Open();
			}
			else if (prc.rewardType == RewardTypes.AllLocation)
			{
				for (int j = 0; j < arrayLocations.Count; j++)
				{
					arrayLocations[j].Open();
				}
			}
			else if (prc.rewardType == RewardTypes.AllChars)
			{
				for (int j = 0; j < arrayCharsAll.Count; j++)
				{
					arrayCharsAll[j].Open();
				}
			}
			else if (prc.rewardType == RewardTypes.AllSpells)
			{
				for (int j = 0; j < arraySpells.Count; j++)
				{
					arraySpells[j].Open();
				}
			}
			else if (prc.rewardType == RewardTypes.Boost)
			{
				DataBoost bst = null;

				// Only the four Permanent_ values map to a boost. Any other value leaves bst null,
				// and nothing happens.
				if (prc.rewardValueID == RewardValues.Permanent_X2)
				{
					bst = Player.GetBoostByID(Boosts.X2);
				}
				else if (prc.rewardValueID == RewardValues.Permanent_SHIELD)
				{
					bst = Player.GetBoostByID(Boosts.SHIELD);
				}
				else if (prc.rewardValueID == RewardValues.Permanent_POWERSHOT)
				{
					bst = Player.GetBoostByID(Boosts.POWERSHOT);
				}
				else if (prc.rewardValueID == RewardValues.Permanent_BIGWAND)
				{
					bst = Player.GetBoostByID(Boosts.BIGWAND);
				}

				if (bst != null)
				{
					bst.MakePermanent();
				}
			}
			else if (prc.rewardType == RewardTypes.RandCrystals)
			{
				ManagerSounds.PlayEffect("fx_addcrystals");

				Player.AddCrystals(prc.value);

				ManagerAnalytics.Analytics_ResourceAdd("Crystals", prc.value, "iap", InAppValue.GetInApp(dataInAppAction.product).InAppID);
			}
			else if (prc.rewardType == RewardTypes.RandCoins)
			{
				ManagerSounds.PlayEffect("fx_addcoins");

				Player.AddCoins(prc.value);

				ManagerAnalytics.Analytics_ResourceAdd("Coins", prc.value, "iap", InAppValue.GetInApp(dataInAppAction.product).InAppID);
			}
			else if (prc.rewardType == RewardTypes.REMOVE_ADS)
			{
				ManagerAds.Instance.RemoveAds();
			}
		}
	}

	/// <summary>
	/// These three return the inspector values, since no JSON load ever changes them.
	/// </summary>
	public int CharLevelDiff
	{
		get
		{
			return this._charLevelDiff;
		}
	}

	public int WandLevelDiff
	{
		get
		{
			return this._wandLevelDiff;
		}
	}

	public int SpellLevelDiff
	{
		get
		{
			return this._spellLevelDiff;
		} 
	}

    /// <summary>
    /// Read from RateRewardCharId in the JSON during InitContent. UpdateData does not change it.
    /// </summary>
    public Chars RateRewardCharId
    {
		get
		{
			return this._rateRewardCharId;
		}
	}
}
