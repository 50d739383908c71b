/*
 * Describes a playable location: a weighted list of enemies that can appear, a pool of task
 * templates with level ranges, and the live task persisted per location. Create restores the live
 * task from PlayerPrefs; ActivateNewTask replaces it with a random eligible template, and
 * GetNextEnemy draws the next enemy by weight.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class DataCharPossibility
{
    [SerializeField] public Chars enemyID;
    /// <summary>
    /// Relative weight of this enemy in GetNextEnemy; an entry with weight 0 is never picked.
    /// </summary>
    [SerializeField] public int possibility;

    public static DataCharPossibility Create(Chars enemyID, int possibility)
    {
        DataCharPossibility dcp = new DataCharPossibility();
        dcp.enemyID = enemyID;
        dcp.possibility = possibility;
        return dcp;
    }
}


[System.Serializable]
public class DataLocation : DataProduct
{
    [SerializeField] private string _locationID;
    [SerializeField] private WandState _wandState;
    [SerializeField] List<DataCharPossibility> _arrayCharPossibilities;

    [SerializeField] List<DataTask> _arrayTasks;
    [SerializeField] private DataTaskLive _dataLiveTask;

    public static DataLocation Create(string locationID, WandState wandState, string name, int level, int priceInCoins, int priceInCristals)
    {
        DataLocation data = new DataLocation();
        data._productID = locationID;
        data._wandState = wandState;
        data._productType = ProductTypeGame.Location;
        // Init keys the stored open state on _productType and _productID, both set just above.
        data.Init();

        data._locationID = locationID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCristals;
        data._arrayCharPossibilities = new List<DataCharPossibility>();
        data._arrayTasks = new List<DataTask>();
        // Reads any task saved earlier for this location ID, so a task survives restarts.
        data._dataLiveTask = DataTaskLive.Create(locationID);
        return data;
    }

    public void SetData(WandState wandState, string name, int level, int priceInCoins, int priceInCrystals)
    {
        _wandState = wandState;
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
    }

    public WandState WandState
    {
        get { return _wandState; }
    }

    public void ClearCharPossibilities()
    {
        _arrayCharPossibilities = new List<DataCharPossibility>();
    }

    public void ClearTasks()
    {
        _arrayTasks = new List<DataTask>();
    }

    /// <summary>
    /// Picks a random task whose level range contains the player level, capped at 24. If none
    /// match, the location stays without a task and the call returns false.
    /// </summary>
    public bool ActivateNewTask(int playerLevel)
    {
        if (playerLevel > 24)
        {
            playerLevel = 24;
        }

        List<DataTask> availableTasks = new List<DataTask>();
        for (int i = 0; i < _arrayTasks.Count; i++)
        {
            // Both bounds are inclusive: a task for levels 5 to 10 matches players at 5 and at 10.
            if (_arrayTasks[i].LevelMin <= playerLevel && playerLevel <= _arrayTasks[i].LevelMax)
            {
                availableTasks.Add(_arrayTasks[i]);
            }
        }
        
        if (availableTasks.Count == 0)
        {
            return false;
        }

        // The int overload of Random.Range excludes the upper bound, so any index from 0 to Count
        // - 1 can be drawn with equal chance.
        DataTask dataTask = availableTasks[UnityEngine.Random.Range(0, availableTasks.Count)];
        // NewTask overwrites and persists any task already running here.
        _dataLiveTask.NewTask(dataTask);

        return true;
    }

    public void ClearLiveTask()
    {
        // Deletes the stored task and sets it PASSIVE; the templates stay.
        _dataLiveTask.Clear();
    }

    public void AddTask(DataTask dataTask)
    {
        _arrayTasks.Add(dataTask);
    }

    public void SortTasks()
    {
    }

    public void AddChar(Chars enemyID, int possibility)
    {
        // Entries are appended, so adding the same enemy twice adds both weights to its total
        // chance.
        _arrayCharPossibilities.Add(DataCharPossibility.Create(enemyID, possibility));
    }

    /// <summary>
    /// Weighted enemy pick. The roll and the &lt; comparison work as in the chest pick. With no
    /// entries, the total is 0 and it falls through to Chars.None after logging an error.
    /// </summary>
    public Chars GetNextEnemy()
    {
        int range = 0;
        for (int i = 0; i < _arrayCharPossibilities.Count; i++)
        {
            range += _arrayCharPossibilities[i].possibility;
        }

        // Weights 3 and 1 give a roll of 0 to 3; 0 to 2 picks the first enemy and 3 the second.
        int rand = Random.Range(0, range);

        int currentRange = 0;
        for (int i = 0; i < _arrayCharPossibilities.Count; i++)
        {
            currentRange += _arrayCharPossibilities[i].possibility;
            if (rand < currentRange)
            {
                return _arrayCharPossibilities[i].enemyID;
            }
        }

        ManagerMessage.Error("DataLocation - No next enemy");

        return Chars.None;
    }

    public string LocationID
    {
        get { return _locationID; }
    }

    public DataTaskLive DataLiveTask
    {
        get { return _dataLiveTask; }
    }
}
