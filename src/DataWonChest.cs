/*
 * Represents one chest the player has won and stores it in PlayerPrefs under three keys suffixed
 * with its slot index: WonChest_WonType_, WonChest_ChestID_ and WonChest_Data_. Each Create method
 * for a source (ad, purchase, task, level) sets the fields and writes the keys at once.
 * CreateDataWonChestWithIndex and Init read a slot back, and ClearAll deletes a slot. DataPlayer
 * renumbers the slots after a removal so the indexes stay contiguous.
 */
using UnityEngine;

[System.Serializable]
public class DataWonChest
{
    /// <summary>
    /// _index is the PlayerPrefs slot, and it matches the chest's position in DataPlayer's list.
    /// </summary>
    [SerializeField] int _index;
    [SerializeField] ChestWonType _wonType;
    [SerializeField] Chests _chestID;
    [SerializeField] string _locationID;
    [SerializeField] Chars _enemyID;
    [SerializeField] int _completionScore;
    [SerializeField] int _level;
    [SerializeField] float _chestPercent;

    // DataWonChest - create
    public DataWonChest(){

    }

    // CreateDataWonChestWithIndex
    public static DataWonChest CreateDataWonChestWithIndex(int index){
        DataWonChest dataWonChest = new DataWonChest();
        // Rebuilds a chest from keys already saved in slot index and writes nothing.
        dataWonChest.Init(index);
        return dataWonChest;
    }

    // CreateDataWonChestAd
    public static DataWonChest CreateDataWonChestAd(int index, Chests ChestID){
        DataWonChest dataWonChest = new DataWonChest();
        dataWonChest._index = index;
        dataWonChest._wonType = ChestWonType.Ads;
        dataWonChest._chestID = ChestID;
        // Ad and purchase chests write no Data key; when read back, that key is empty and Init
        // ignores it.
        PlayerPrefs.SetString("WonChest_WonType_"+index, dataWonChest._wonType.ToString());
        PlayerPrefs.SetString("WonChest_ChestID_"+index, dataWonChest._chestID.ToString());
        return dataWonChest;
    }

    // CreateDataWonChestBuy
    public static DataWonChest CreateDataWonChestBuy(int index, Chests ChestID){
        DataWonChest dataWonChest = new DataWonChest();
        dataWonChest._index = index;
        dataWonChest._wonType = ChestWonType.Buy;
        dataWonChest._chestID = ChestID;
        PlayerPrefs.SetString("WonChest_WonType_"+index, dataWonChest._wonType.ToString());
        PlayerPrefs.SetString("WonChest_ChestID_"+index, dataWonChest._chestID.ToString());
        return dataWonChest;
    }

    // CreateDataWonChestForTask
    public static DataWonChest CreateDataWonChestForTask(int index, DataTaskLive dataTask){
        DataWonChest dataWonChest = new DataWonChest();
        dataWonChest._index = index;
        dataWonChest._wonType = ChestWonType.Task;
        dataWonChest._chestID = dataTask.ChestID;
        dataWonChest._locationID = dataTask.LocationID;
        dataWonChest._enemyID = dataTask.EnemyID;
        // The task's EnemyTotalCount is stored as the completion score.
        dataWonChest._completionScore = dataTask.EnemyTotalCount;
        // to save
        PlayerPrefs.SetString("WonChest_WonType_"+index, dataWonChest._wonType.ToString());
        PlayerPrefs.SetString("WonChest_ChestID_"+index, dataWonChest._chestID.ToString());
        // Data is location, enemy and score joined by underscores; e.g. A, E and 15 give A_E_15.
        // Init splits on underscores, so the location ID must contain none.
        PlayerPrefs.SetString("WonChest_Data_"+index, dataWonChest._locationID+"_"+dataWonChest._enemyID+"_"+dataWonChest._completionScore);
        return dataWonChest;
    }

    // CreateDataWonChestForLevel
    public static DataWonChest CreateDataWonChestForLevel(int index, Chests ChestID, int level, float chestPercent){
        DataWonChest dataWonChest = new DataWonChest();
        dataWonChest._index = index;
        dataWonChest._wonType = ChestWonType.Level;
        dataWonChest._chestID = ChestID;
        dataWonChest._level = level;
        dataWonChest._chestPercent = chestPercent;
        // to save
        PlayerPrefs.SetString("WonChest_WonType_"+index, dataWonChest._wonType.ToString());
        PlayerPrefs.SetString("WonChest_ChestID_"+index, dataWonChest._chestID.ToString());
        // Data is level and percent joined by an underscore; e.g. level 4 and 37.5 give 4_37.5,
        // which Init parses back with Convert.
        PlayerPrefs.SetString("WonChest_Data_"+index,
                              dataWonChest._level
                              +"_"+dataWonChest._chestPercent);
        return dataWonChest;
    }

    // INIT
    // Init
    public void Init(int index){
        _index = index;
        string wonTypeString = PlayerPrefs.GetString("WonChest_WonType_"+index);
        // Enum.Parse throws on a missing or unknown name, so the slot's type and chest keys must
        // exist before Init runs.
        _wonType = (ChestWonType)System.Enum.Parse(typeof(ChestWonType), wonTypeString);
        string chestID = PlayerPrefs.GetString("WonChest_ChestID_"+index);
        _chestID = (Chests)System.Enum.Parse(typeof(Chests), chestID);
        string chestDataString = PlayerPrefs.GetString("WonChest_Data_"+index);
        char[] arraySeparator = new char[]{'_'};
        // Only task and level chests carry extra data; for other types these fields keep their
        // defaults.
        if(_wonType == ChestWonType.Task){
            string[] arrayStrings = chestDataString.Split(arraySeparator);
            _locationID = arrayStrings[0];
            _enemyID = (Chars)System.Enum.Parse(typeof(Chars), arrayStrings[1]);
            _completionScore = System.Convert.ToInt32(arrayStrings[2]);
        } else if(_wonType == ChestWonType.Level){
            string[] arrayStrings = chestDataString.Split(arraySeparator);
            _level = System.Convert.ToInt32(arrayStrings[0]);
            _chestPercent = (float)System.Convert.ToDouble(arrayStrings[1]);
        }
    }

    /// <summary>
    /// Removes the three keys of slot _index, while the entry's fields stay set in memory.
    /// </summary>
    public void ClearAll(){
        PlayerPrefs.DeleteKey("WonChest_WonType_"+_index);
        PlayerPrefs.DeleteKey("WonChest_ChestID_"+_index);
        PlayerPrefs.DeleteKey("WonChest_Data_"+_index);
    }

    // _index
    public int Index{
        get{
            return _index;
        }
    }

    // _wonType
    public ChestWonType WonType{
        get{
            return _wonType;
        }
    }

    // _chestID
    public Chests ChestID{
        get{
            return _chestID;
        }
    }

    // _locationID
    public string LocationID{
        get{
            return _locationID;
        }
    }

    // _enemyID
    public Chars EnemyID{
        get{
            return _enemyID;
        }
    }

    // _completionScore
    public int CompletionScore{
        get{
            return _completionScore;
        }
    }

    // _level
    public int Level{
        get{
            return _level;
        }
    }

    // _chestPercent
    public float ChestPercent{
        get{
            return _chestPercent;
        }
    }
}
