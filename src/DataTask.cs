/*
 * Holds the task templates of a location and the one live task built from them, which tracks kills
 * of a single enemy type toward a total and names the chest tied to it. The live task persists
 * every field under keys starting with "Task_" plus the location ID, and UpdateData rebuilds its
 * state from those keys: no stored flag gives PASSIVE, 0 kills IDLE, fewer than the total ACTIVE,
 * else FINISHED. NewTask starts a task from a template, AddKill advances it, and Clear deletes the
 * keys.
 */
using UnityEngine;

[System.Serializable]
public class DataTaskLive
{
    [SerializeField] string _locationID;
    [SerializeField] TaskState _state;
    [SerializeField] int _enemyTotalCount;
    [SerializeField] int _enemyCount;
    [SerializeField] Chars _enemyID;
    [SerializeField] Chests _chestID;

    public static DataTaskLive Create(string locationID)
    {
        DataTaskLive data = new DataTaskLive();
        // Loads whatever was stored for this location, so a new instance resumes a saved task.
        data.UpdateData(locationID);
        return data;
    }

    public void NewTask(DataTask dataTask)
    {
        _enemyTotalCount = dataTask.EnemyTotalCount;
        _enemyCount = 0;
        _enemyID = dataTask.EnemyID;
        _chestID = dataTask.ChestID;
        
        // The flag key marks that a task exists; UpdateData reads the other keys only when it
        // equals 1.
        PlayerPrefs.SetInt("Task_" + _locationID, 1);
        PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyTotalCount", _enemyTotalCount);
        PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyCount", _enemyCount);
        PlayerPrefs.SetString("Task_" + _locationID + "_EnemyID", _enemyID.ToString());
        PlayerPrefs.SetString("Task_" + _locationID + "_ChestID", _chestID.ToString());

        // A fresh task starts IDLE with no kills.
        _state = TaskState.IDLE;
    }


    public bool AddKill(Chars enemyID)
    {
        // Kills count only while a task is IDLE or ACTIVE and only for the task's enemy; otherwise
        // the call returns false and nothing is saved.
        if (_state == TaskState.IDLE || _state == TaskState.ACTIVE)
        {
            if (_enemyID == enemyID)
            {
                _enemyCount += 1;

                if (_enemyCount == 0)
                {
                    _state = TaskState.IDLE;
                }
                else if (_enemyCount < _enemyTotalCount)
                {
                    // With a total of 3, the first and second kills give ACTIVE and the third
                    // gives FINISHED; after that further kills are refused.
                    _state = TaskState.ACTIVE;
                }
                else if (_enemyTotalCount <= _enemyCount)
                {
                    // Holds the count at the total.
                    _enemyCount = _enemyTotalCount;
                    _state = TaskState.FINISHED;
                }

                // Only the count is rewritten; the other keys keep the values NewTask stored.
                PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyCount", _enemyCount);

                return true;
            }
        }

        return false;
    }

    public void UpdateData(string locationID)
    {
        _locationID = locationID;
        if (PlayerPrefs.GetInt("Task_" + _locationID) == 1)
        {
            _enemyTotalCount = PlayerPrefs.GetInt("Task_" + _locationID + "_EnemyTotalCount");
            _enemyCount = PlayerPrefs.GetInt("Task_" + _locationID + "_EnemyCount");
            string strEnemyID = PlayerPrefs.GetString("Task_" + _locationID + "_EnemyID");
            // Enum.Parse throws if a stored name is no longer a member of Chars or Chests.
            _enemyID = (Chars)System.Enum.Parse(typeof(Chars), strEnemyID);
            string strChestID = PlayerPrefs.GetString("Task_" + _locationID + "_ChestID");
            _chestID = (Chests)System.Enum.Parse(typeof(Chests), strChestID);

            if (_enemyCount == 0)
            {
                _state = TaskState.IDLE;
            }
            else if (_enemyCount < _enemyTotalCount)
            {
                _state = TaskState.ACTIVE;
            }
            else
            {
                _state = TaskState.FINISHED;
            }
        }
        else
        {
            _state = TaskState.PASSIVE;
        }
    }

    public void Clear()
    {
        PlayerPrefs.DeleteKey("Task_" + _locationID);
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyTotalCount");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyCount");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyID");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_ChestID");
        // The in-memory counts and IDs stay as they were; only the state and the stored keys are
        // reset.
        _state = TaskState.PASSIVE;
    }

    public string LocationID
    {
        get { return _locationID; }
    }

    public TaskState State
    {
        get { return _state; }
    }

    public int EnemyTotalCount
    {
        get { return _enemyTotalCount; }
    }

    public int EnemyCount
    {
        get { return _enemyCount; }
    }

    public Chars EnemyID
    {
        get { return _enemyID; }
    }

    public Chests ChestID
    {
        get { return _chestID; }
    }
}


[System.Serializable]
public class DataTask
{
    [SerializeField] string _locationID;
    /// <summary>
    /// Inclusive player level range checked by DataLocation.ActivateNewTask.
    /// </summary>
    [SerializeField] int _levelMin;
    [SerializeField] int _levelMax;
    [SerializeField] int _enemyTotalCount;
    [SerializeField] Chars _enemyID;
    [SerializeField] Chests _chestID;


    public static DataTask Create(string locationID, int levelMin, int levelMax, int enemyTotalCount, Chars enemyID, Chests chestID)
    {
        return new DataTask()
        {
            _locationID = locationID,
            _levelMin = levelMin,
            _levelMax = levelMax,
            _enemyTotalCount = enemyTotalCount,
            _enemyID = enemyID,
            _chestID = chestID
        };
    }

    public string LocationID
    {
        get { return _locationID; }
    }

    public int LevelMin
    {
        get { return _levelMin; }
    }

    public int LevelMax
    {
        get { return _levelMax; }
    }

    public int EnemyTotalCount
    {
        get { return _enemyTotalCount; }
    }

    public Chars EnemyID
    {
        get { return _enemyID; }
    }

    public Chests ChestID
    {
        get { return _chestID; }
    }
}
