/*
 * Builds a level's towers and places chests on them by percentage position. Create reads chest
 * entries from JSON, sorts them by percent and maps each one to a tower. CreateCopyNext builds a
 * later level from an earlier one, adding one tower per level step and reusing the earlier chest
 * list. DataLineChest holds one chest entry: the chest type and its position as a percent along
 * the level.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;


[System.Serializable]
public class DataLineChest{
	[SerializeField] Chests _chestID;
	[SerializeField] float _percent;

	// DataLineChest - create
	public DataLineChest(){

	}

	// Create
	public static DataLineChest Create(Chests chestID, float percent){
		DataLineChest dataLine = new DataLineChest();
		dataLine._chestID = chestID;
		dataLine._percent = percent;

		return dataLine;
	}

	// ChestID
	public Chests ChestID{
		get{
			return _chestID;
		}
	}

	// Percent
	public float Percent{
		get{
			return _percent;
		}
	}
}


[System.Serializable]
public class DataLevel
{
	[SerializeField] int _level;
	[SerializeField] int _towerCount;
	[SerializeField] List<DataTower> 	_arrayTowers;
    List<DataLineChest> 		        _arrayDataChest;

	// DataLevel - create
	public DataLevel ()
	{
	}

	// Create
	public static DataLevel Create(int level, int towerCount, JSONArray arrayChestsJSON){
		DataLevel dataLevel = new DataLevel();
		dataLevel._level = level;
		dataLevel.SetData(towerCount, arrayChestsJSON);
		return dataLevel;
	}

    // CreateCopyNext
    public static DataLevel CreateCopyNext(int level, DataLevel dataLevel){
        DataLevel dataLevelCopy = new DataLevel();
        dataLevelCopy._level = level;
        // diff is how many levels ahead the copy is; e.g. copying a 10-tower level 3 as level 5
        // gives 12 towers.
        int diff = level-dataLevel.Level;
        dataLevelCopy.SetDataCopy(dataLevel.TowerCount+diff, dataLevel.ArrayDataChest);
        return dataLevelCopy;
    }

	// SetData
	public void SetData(int towerCount, JSONArray arrayChestsJSON){
		_towerCount = towerCount;
		_arrayTowers = new List<DataTower>();
		for(int i = 0; i < towerCount; i++){
			_arrayTowers.Add(DataTower.Create(i));
		}

		_arrayDataChest = new List<DataLineChest>();
		Chests chestID;
		foreach (JSONNode node in arrayChestsJSON) {
            chestID = (Chests) Enum.Parse(typeof(Chests), (string)node["chestID"]);
			_arrayDataChest.Add(DataLineChest.Create(chestID, node["percent"]));
		}

		// sort
		DataLineChest temp;
		// Bubble sort by ascending percent, repeated until a pass makes no swap, so chests placed
		// lower claim towers first.
		int swapCount = 1;
		while(0 < swapCount){
			swapCount = 0;
			for(int i = 0; i < (_arrayDataChest.Count-1); i++){
				if(_arrayDataChest[i+1].Percent < _arrayDataChest[i].Percent){
					temp = _arrayDataChest[i];
					_arrayDataChest[i] = _arrayDataChest[i+1];
					_arrayDataChest[i+1] = temp;
					swapCount++;
				}
			}
		}

		for(int i = 0; i < _arrayDataChest.Count; i++){
			SetChest(_arrayDataChest[i]);
		}
	}


    // SetDataCopy
    public void SetDataCopy(int towerCount, List<DataLineChest> arrayDataChest){
        _towerCount = towerCount;
        _arrayTowers = new List<DataTower>();
        for(int i = 0; i < towerCount; i++){
            _arrayTowers.Add(DataTower.Create(i));
        }

        // The list is shared by reference with the source level, not copied.
        _arrayDataChest = arrayDataChest;

        for(int i = 0; i < _arrayDataChest.Count; i++){
            SetChest(_arrayDataChest[i]);
        }
    }

    // SetChest
	void SetChest(DataLineChest dataLineChest){
		// Each tower covers an equal slice of 0..1; e.g. with 4 towers, a chest at 60 percent
		// gives 0.6, which falls in tower 2's slice 0.5..0.75. A value on a boundary goes to the
		// lower tower because that tower's slice is checked first.
		float toWidth = 1f/_arrayTowers.Count;
		float toStart;
		float toEnd;
		float percent = dataLineChest.Percent/100;
		// A percent below 0 or above 100 matches no slice, so that chest is placed on no tower.
		for(int i = 0; i < _arrayTowers.Count; i++){
			toStart = i*toWidth;
			toEnd = (i+1)*toWidth;
			if(toStart <= percent && percent <= toEnd){
				// this is TOWER
				for(int j = i; j < _arrayTowers.Count; j++){
					// If the matching tower already holds a chest, this chest goes to the next
					// free tower after it; when no later tower is free, the chest is dropped.
					if(_arrayTowers[j].HasChest == false){
						_arrayTowers[j].SetChest(dataLineChest.ChestID);
						return;
					}
				}
				return;
			}
		}
	}

	// ArrayDataChest
	public List<DataLineChest> ArrayDataChest{
		get{
			return _arrayDataChest;
		}
	}

	// Level
	public int Level{
		get{
			return _level;
		}
	}

	// ArrayTowers
	public List<DataTower> ArrayTowers{
		get{
			return _arrayTowers;
		}
	}

	// TowerCount
	public int TowerCount{
		get{
			return _towerCount;
		}
	}
}
