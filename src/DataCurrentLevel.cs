/*
 * Tracks progress through the player's current level: which tower comes next and which tower
 * chests are already taken. Init loads the level saved under PlayerLevel from ManagerGame and
 * restores each chest's taken flag from ChestTaken_<index> keys. AddKill advances the tower index,
 * and TakeTowerChest and ClearAll write and delete those keys. SetNewLevel clears the old level's
 * chest keys before it swaps in the new level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataCurrentLevel
{
   [SerializeField] DataLevel	_dataLevel;
   [SerializeField] int _currentTowerIndex;

   // DataCurrentLevel - create
   public DataCurrentLevel()
   {
   }

   // Create
   public static DataCurrentLevel Create(){
       DataCurrentLevel dataCurrentLevel = new DataCurrentLevel();
       dataCurrentLevel.Init();
       return  dataCurrentLevel;
   }

   public void Init(){
       // A missing PlayerLevel key reads as 0, and that value is passed to GetDataLevel unchanged.
       int level = PlayerPrefs.GetInt("PlayerLevel");
       _dataLevel = ManagerGame.Instance.GetDataLevel(level);

       // foreach tower set chestTaken
       DataTower dataTower;
       for(int i = 0; i < _dataLevel.ArrayTowers.Count; i++){
	        dataTower = _dataLevel.ArrayTowers[i];
           if(dataTower.HasChest){
		       // Only towers that hold a chest read a saved flag; every other tower is reset to
		       // not taken.
		       dataTower.ChestTaken = PlayerPrefs.GetInt("ChestTaken_"+dataTower.TowerIndex) == 1 ? true : false;
           } else {
	           dataTower.ChestTaken = false;
           }
	   }
   }

   // NewGame
   public void NewGame(){
       _currentTowerIndex = 0;
   }

   // AddKill
   public bool AddKill(){
       _currentTowerIndex++;
       // Returns true once the index reaches TowerCount; e.g. with 5 towers, the fifth kill moves
       // the index to 5 and ends the level.
       if(_dataLevel.TowerCount <= _currentTowerIndex){
		   return true;
       }
       return false;
   }

   // CurrentTowerIndex
   public int CurrentTowerIndex{
       get{
           return _currentTowerIndex;
       }
   }

   // TakeTowerChest
   public void TakeTowerChest(int towerIndex){
       if(_dataLevel.ArrayTowers[towerIndex].HasChest){
		   _dataLevel.ArrayTowers[towerIndex].ChestTaken = true;
		   // The key uses the list position, which equals TowerIndex because DataLevel creates
		   // tower i at position i.
		   PlayerPrefs.SetInt("ChestTaken_"+towerIndex, 1);
       }
   }

   // ClearAll
   public void ClearAll(){
       DataTower dataTower;
       for(int i = 0; i < _dataLevel.ArrayTowers.Count; i++){
	       dataTower = _dataLevel.ArrayTowers[i];
	       dataTower.ChestTaken = false;
	       if(dataTower.HasChest){
			   PlayerPrefs.DeleteKey("ChestTaken_"+dataTower.TowerIndex);
	       }
       }
   }

   // SetNewLevel
   public bool SetNewLevel(int level){
	   DataLevel dataLevel = ManagerGame.Instance.GetDataLevel(level);
       if(dataLevel != null){
		   ClearAll();
           _dataLevel = dataLevel;
           return true;
       }
       return false;
   }

   // Level
   public int Level{
       get{
           return _dataLevel.Level;
       }
   }

   // CurrentDataLevel
   public DataLevel CurrentDataLevel{
       get{
           return _dataLevel;
       }
   }

	// ArrayTowers
	public List<DataTower> ArrayTowers{
		get{
			return _dataLevel.ArrayTowers;
		}
	}

   // TowerCount
   public int TowerCount{
       get{
           return _dataLevel.TowerCount;
       }
   }
}
