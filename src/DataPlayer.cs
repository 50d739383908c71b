/*
 * Holds the player's profile and session state and saves it as it changes: character, spell and
 * school, level, score, coins, crystals, boosts and the list of won chests. Coins and crystals are
 * mirrored into EncryptedData, which must be loaded first, and each change raises the matching
 * Shop callback. Won chests are stored in PlayerPrefs under indexed keys along with a WonChests
 * count, and the list is kept aligned with those indexes. Create sets up a new player, InitContent
 * restores a saved one, and NewGame resets score and revives for one run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[System.Serializable]
public class DataPlayer
{
	[SerializeField] Chars 		   _charID;
	[SerializeField] Spells 	   _spellID;
	[SerializeField] Schools	   _schoolID;
	[SerializeField] int           _currentScore;
	[SerializeField] int         _bestScore;
	[SerializeField] int		   _reviveCount;
	[SerializeField] int 		   _level = 1;
	[SerializeField] int 		   _coins;
	[SerializeField] int 		   _crystals;
	/// <summary>
	/// arrayBoosts holds every boost added through AddBoost; the four named fields point to the
	/// same objects for direct access.
	/// </summary>
	[SerializeField] public List<DataBoost>  arrayBoosts;
	[SerializeField] public DataBoost		 dataBoostX2;
	[SerializeField] public DataBoost		 dataBoostBigWand;
	[SerializeField] public DataBoost		 dataBoostShield;
	[SerializeField] public DataBoost		 dataBoostPowerShot;
	/// <summary>
	/// Receives a boost's ID and new state when EnterFrame sees the boost turn passive or
	/// AddTimeToBoost leaves it active.
	/// </summary>
	public System.Action<Boosts, BoostState> callBackBoosts;
	[SerializeField] List<DataWonChest> _arrayDataWonChest;

	// DataPlayer - create
	public DataPlayer ()
	{
	}

	// Create
	public static DataPlayer Create(){
		// LoadData runs first because AddCoins and AddCrystals below write to
		// EncryptedData.Instance.
		EncryptedData.LoadData();
		DataPlayer dataPlayer = new DataPlayer();
		// AddLevel(0) keeps the level at its initial 1, but still saves it to PlayerLevel, reports
		// a progression start and resets CoinsInLevel.
		dataPlayer.AddLevel(0);
		// The new instance holds 0 coins, so a new player starts with 150.
		dataPlayer.AddCoins(150);
		dataPlayer.AddCrystals(0);
		dataPlayer.arrayBoosts = new List<DataBoost>();
		dataPlayer._arrayDataWonChest = new List<DataWonChest>();
		return dataPlayer;
	}

	// SetFirstData
	public void SetFirstData(Schools schoolID, Chars charID, Spells spellID){
		// Goes through the property setters, so each choice is also written to PlayerPrefs.
		CharID = charID;
		SpellID = spellID;
		SchoolID = schoolID;
	}

	// InitContent
	public void InitContent (){
		EncryptedData.LoadData();
		// Enum.Parse throws on a missing key or an unknown name, so the keys written by the
		// CharID, SpellID and SchoolID setters must already exist.
		_charID = (Chars) Enum.Parse (typeof(Chars), PlayerPrefs.GetString ("CurrentChar"));
		_spellID = (Spells) Enum.Parse (typeof(Spells), PlayerPrefs.GetString ("CurrentSpell"));
		_schoolID = (Schools) Enum.Parse (typeof(Schools), PlayerPrefs.GetString ("PlayerSchool"));
		_level = PlayerPrefs.GetInt("PlayerLevel");
		// Balances come from EncryptedData, not the PlayerPrefs copies; LoadData takes its file's
		// values whenever that file has data.
		_coins = EncryptedData.Instance.encCoins;
		_crystals = EncryptedData.Instance.encCrystals;
		_bestScore = PlayerPrefs.GetInt("BestScore");

		// arrayBoosts starts empty here and gets entries only from AddBoost.
		arrayBoosts = new List<DataBoost>();
		_arrayDataWonChest = new List<DataWonChest>();
		int wonChestsCount = PlayerPrefs.GetInt("WonChests");
		for(int i = 0; i < wonChestsCount; i++){
			// Saved chest i is rebuilt from its WonChest keys with suffix i.
			_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestWithIndex(i));
		}
	}
	
	// NewGame
	public void NewGame(){
		_currentScore = 0;
		_reviveCount = 0;
	}

	// ReviveCount
	public int ReviveCount{
		get{
			return _reviveCount;
		}
	}

	// AddRevive
	public void AddRevive(){
		_reviveCount++;
	}

	// AddScore
	public bool AddScore(){
		_currentScore++;
		// Returns true only when this point sets a new best, and the new best is saved at once;
		// e.g. with best 7, the eighth point returns true.
		if(_bestScore < _currentScore){
			_bestScore = _currentScore;
			PlayerPrefs.SetInt("BestScore", _bestScore);
			return true;
		}
		return false;
	}

	// CurrentScore
	public int CurrentScore{
		get{
			return _currentScore;
		}
	}

	// BestScore
	public int BestScore{
		get{
			return _bestScore;
		}
	}

	// AddChestForAds
	public void AddChestForAds(Chests ChestID){
		ManagerAnalytics.Analytics_ChestGained(ChestID.ToString(), "video");
		// The new chest takes the next index, which equals the current count, so saved slots stay
		// 0..count-1.
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestAd(_arrayDataWonChest.Count, ChestID));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	// AddChestForBuy
	public void AddChestForBuy(Chests ChestID){
		ManagerAnalytics.Analytics_ChestGained(ChestID.ToString(), "shop");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestBuy(_arrayDataWonChest.Count, ChestID));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	// AddChestForTask
	public void AddChestForTask(DataTaskLive dataTask){
		ManagerAnalytics.Analytics_ChestGained(dataTask.ChestID.ToString(), "task");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestForTask(_arrayDataWonChest.Count, dataTask));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	// AddChestForLevel
	public void AddChestForLevel(Chests ChestID, int level, float chestPercent){
		ManagerAnalytics.Analytics_ChestGained(ChestID.ToString(), "pickup");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestForLevel(_arrayDataWonChest.Count, ChestID, level, chestPercent));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	// GetTaskChest
	public DataWonChest GetTaskChest(){
		for(int i = 0; i < _arrayDataWonChest.Count; i++){
			if(_arrayDataWonChest[i].WonType == ChestWonType.Task){
				return _arrayDataWonChest[i];
			}
		}
		return  null;
	}

	// GetChestAt
	public DataWonChest GetChestAt(int index){
		// Returns null for an index at or past the end of the list.
		if(index < _arrayDataWonChest.Count){
			return _arrayDataWonChest[index];
		}
		return null;
	}

	// GetLastChest
	public DataWonChest GetLastChest(){
		if(_arrayDataWonChest.Count == 0){
			return null;
		}
		return _arrayDataWonChest[_arrayDataWonChest.Count-1];
	}

	// RemoveWonChest
	public void RemoveWonChest(DataWonChest dataWonChest){
		// Deletes this chest's keys before the list shifts; its Index is then used as the start of
		// the renumbering.
		dataWonChest.ClearAll();
		_arrayDataWonChest.Remove(dataWonChest);
		// The later chests move down one index, so the stored keys stay 0..WonChests-1.
		for(int i = dataWonChest.Index; i < _arrayDataWonChest.Count; i++){
			foreach(string key in new string[]{"WonChest_WonType_", "WonChest_ChestID_", "WonChest_Data_"}){
				PlayerPrefs.SetString(key+i, PlayerPrefs.GetString(key+(i+1)));
			}
			// The old entry at i still carries index i+1, so ClearAll deletes slot i+1 after its
			// keys were copied down, and on the last pass it removes the old final slot. The entry
			// is then rebuilt from slot i.
			_arrayDataWonChest[i].ClearAll();
			_arrayDataWonChest[i] = DataWonChest.CreateDataWonChestWithIndex(i);
		}
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
		if(ManagerGame.CallBackUpdateChestCount != null){
			ManagerGame.CallBackUpdateChestCount();
		}
	}

	// GetWonChestsCount
	public int GetWonChestsCount(){
		return _arrayDataWonChest.Count;
	}

    // EnterFrame
    public void EnterFrame(){
		for(int i = 0; i < arrayBoosts.Count; i++){
			DataBoost dataBoost = arrayBoosts[i];
			// Only active boosts are ticked, and the callback fires only when this tick turns the
			// boost passive.
			if(dataBoost.State == BoostState.ACTIVE){
				dataBoost.EnterFrame();
				if(dataBoost.State == BoostState.PASSIVE && callBackBoosts != null){
					callBackBoosts(dataBoost.BoostID, BoostState.PASSIVE);
				}
			}
		}
	}

	// AddTimeToBoost
	public void AddTimeToBoost(Boosts boostID, float timeValue){
		// GetBoostByID returns null for an unknown ID, so the boost must be added before time is
		// given to it.
		DataBoost dataBoost = GetBoostByID(boostID);
		// The time is cut to whole minutes; e.g. 2.9 adds 2.
		dataBoost.AddMinutes((int)timeValue);
		switch(dataBoost.State){
			case BoostState.ACTIVE:{
				if(callBackBoosts != null){
					callBackBoosts(dataBoost.BoostID, BoostState.ACTIVE);
				}
			}break;
		}
	}

	// GetBoostByID
	public DataBoost GetBoostByID(Boosts boostID){
		for(int i = 0; i < arrayBoosts.Count; i++){
			if(arrayBoosts[i].BoostID == boostID){
				return arrayBoosts[i];
			}
		}
		return null;
	}

	// AddBoost
	public void AddBoost(Boosts boostID, string name, int priceInCoins){
		DataBoost dataBoost = DataBoost.Create(boostID, name, priceInCoins);
		// An ID outside these four cases is still listed but gets no named field; adding an ID
		// twice lists it twice, and the field points to the newer boost.
		switch(boostID){
			case Boosts.BIGWAND:{
				dataBoostBigWand = dataBoost;
			}break;
			case Boosts.POWERSHOT:{
				dataBoostPowerShot = dataBoost;
			}break;
			case Boosts.SHIELD:{
				dataBoostShield = dataBoost;
			}break;
			case Boosts.X2:{
				dataBoostX2 = dataBoost;
			}break;
		}
		arrayBoosts.Add(dataBoost);
	}

	// UpdateBoost
	public void UpdateBoost(Boosts boostID, string name, int priceInCoins){
		DataBoost dataBoost = GetBoostByID(boostID);
		if(dataBoost != null){
			dataBoost.SetData(name, priceInCoins);
		}
	}

	// SaveBoostValues
	public void SaveBoostValues(){
		for(int i = 0; i < arrayBoosts.Count; i++){
			arrayBoosts[i].SaveTime();
		}
	}

	// CharID
	public Chars CharID{
		get{
			return _charID;
		}
		set{
			_charID = value; 
			PlayerPrefs.SetString ("CurrentChar", _charID.ToString ());
		}
	}

	// SpellID
	public Spells SpellID{
		get{
			return _spellID;
		}
		set{
			_spellID = value;
			PlayerPrefs.SetString ("CurrentSpell", _spellID.ToString ());
		}
	}

	// SchoolID
	public Schools SchoolID{
		get{
			return _schoolID;
		}
		set{
			_schoolID = value;
			PlayerPrefs.SetString ("PlayerSchool", _schoolID.ToString ());
		}
	}

	// _level
	public int Level{
		get{
			return _level;
		}
	}

	// AddLevel
	public void AddLevel(int value){
		// e.g. at level 3, AddLevel(1) saves 4, starts progression 4, and completes level 3 with
		// the coins collected in it before CoinsInLevel is reset.
		_level += value;
		PlayerPrefs.SetInt("PlayerLevel", _level);
		ManagerAnalytics.Analytics_ProgressionStart(_level);
		if(0 < value){
			ManagerAnalytics.Analytics_ProgressionComplete(_level-1, PlayerPrefs.GetInt("CoinsInLevel"));
		}
		PlayerPrefs.SetInt("CoinsInLevel", 0);
		if(Shop.OnPlayerLevelChanged != null){
			Shop.OnPlayerLevelChanged(_level);
		}
	}

	// Coins
	public int Coins{
		get{
			return _coins;
		}
	}

	// AddCoins
	public void AddCoins(int value){
		_coins += value;
		PlayerPrefs.SetInt("PlayerCoins", _coins);
		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();

		if (Shop.OnCoinsValueChanged != null){
			Shop.OnCoinsValueChanged(_coins);
		}
	}

	// AddCoinsFromHit
	public void AddCoinsFromHit(int value){
		// Unlike AddCoins, this writes no PlayerCoins key; it updates EncryptedData and adds the
		// amount to CoinsInLevel, the per-level total that AddLevel reports.
		_coins += value;
		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();

		int coinsInLevel = PlayerPrefs.GetInt("CoinsInLevel");
		PlayerPrefs.SetInt("CoinsInLevel", coinsInLevel+value);

		if (Shop.OnCoinsValueChanged != null){
			Shop.OnCoinsValueChanged(_coins);
		}
	}

	// SubCoins
	public void SubCoins(int value){
		_coins -= value;
		// An overdraw clamps the balance to 0 and logs an error; e.g. 30 coins minus 50 leaves 0.
		if (_coins < 0) {
			_coins = 0;
			ManagerMessage.Error("DataPlayer - Can't subtact coins more then user has");
		}
		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();
		PlayerPrefs.SetInt("PlayerCoins", _coins);

		if (Shop.OnCoinsValueChanged != null){
			Shop.OnCoinsValueChanged (_coins);
		}
	}

	// Crystals
	public int Crystals{
		get{
			return _crystals;
		}
	}

	// AddCrystals
	public void AddCrystals(int value){
		_crystals += value;
		PlayerPrefs.SetInt("PlayerCrystals", _crystals);
		EncryptedData.Instance.encCrystals = _crystals;
		EncryptedData.SaveData();

		if (Shop.OnCrystalsValueChanged != null){
			Shop.OnCrystalsValueChanged (_crystals);
		}
	}

	// SubCrystals
	public void SubCrystals(int value){
		_crystals -= value;
		if (_crystals < 0) {
			_crystals = 0;
			ManagerMessage.Error("DataPlayer - Can't subtact crystals more then user has");
		}
		PlayerPrefs.SetInt("PlayerCrystals", _crystals);
		EncryptedData.Instance.encCrystals = _crystals;
		EncryptedData.SaveData();

		if (Shop.OnCrystalsValueChanged != null){
			Shop.OnCrystalsValueChanged (_crystals);
		}
	}
}
