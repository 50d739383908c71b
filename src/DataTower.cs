/*
 * One tower in a level: its index, the chest placed on it and whether that chest has been taken.
 */
using UnityEngine;

[System.Serializable]
public class DataTower
{
	[SerializeField] int    _towerIndex;
	[SerializeField] Chests _chestID;
	[SerializeField] bool	_chestTaken;

	// DataTower - create
	public DataTower ()
	{
	}

	// Create
	public static DataTower Create(int towerIndex){
		DataTower dataTower = new DataTower();
		dataTower._towerIndex = towerIndex;

		return dataTower;
	}

	// SetChest
	public void SetChest(Chests chestID){
		// Overwrites any chest already set; DataLevel checks HasChest before it calls this.
		_chestID = chestID;
	}

	// TowerIndex
	public int TowerIndex{
		get{
			return _towerIndex;
		}
	}

	// ChestID
	public Chests ChestID{
		get{
			return _chestID;
		}
	}

	// HasChest
	public bool HasChest{
		get{
			// Any chest ID other than Chests.NONE counts as a chest.
			return _chestID == Chests.NONE ? false : true;
		}
	}

	// ChestTaken
	public bool ChestTaken{
		get{
			return _chestTaken;
		}
		set{
			_chestTaken = value;
		}

	}
}
