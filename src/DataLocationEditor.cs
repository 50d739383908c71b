/*
 * Describes a purchasable location: the shared product fields, a string ID, a wand state, a list
 * of enemy characters with possibilities, and a list of tasks. Create starts both lists empty, and
 * AddCharPossibility and AddTaks append to them. GetJSON writes the location with chars and tasks
 * arrays in insertion order.
 */
using SimpleJSON;
using System.Collections.Generic;

[System.Serializable]
public class DataLocationEditor : DataProductEditor
{
    public string locationID;
    public WandState wandState;

    #region Elements
    public List<DataCharPossibilityEditor> arrayCharPossibilities;
    public List<DataTaskEditor> arrayTasks;
    #endregion

    public static DataLocationEditor Create(string name, int level, int priceInCoins, int priceInCristals, string locationID, WandState wandState)
    {
        return new DataLocationEditor { name = name, level = level, priceInCoins = priceInCoins, priceInCristals = priceInCristals, locationID = locationID, wandState = wandState, arrayCharPossibilities = new List<DataCharPossibilityEditor>(), arrayTasks = new List<DataTaskEditor>() };
    }

    public void AddCharPossibility(Chars enemyID, int possibility)
    {
        arrayCharPossibilities.Add(DataCharPossibilityEditor.Create(enemyID, possibility));
    }

    public void AddTaks(int levelMin, int levelMax, int enemyTotalCount, Chars enemyID, Chests chestID)
    {
        arrayTasks.Add(DataTaskEditor.Create(levelMin, levelMax, enemyTotalCount, enemyID, chestID));
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["locationID"] = locationID;
        jSON["wandState"] = wandState.ToString();

        jSON["name"] = name;
        jSON["level"] = level;
        jSON["priceInCoins"] = priceInCoins;
        jSON["priceInCristals"] = priceInCristals;

        // Each entry's GetJSON is called in list order, so an empty list still yields an empty
        // chars array rather than a missing key.
        JSONArray jarray = new JSONArray();
        for (int i = 0; i < arrayCharPossibilities.Count; i++)
        {
            jarray.Add(arrayCharPossibilities[i].GetJSON());
        }
        jSON["chars"] = jarray;

        // A fresh array is needed here, because appending to the one already stored under chars
        // would put the tasks into that array.
        jarray = new JSONArray();
        for (int i = 0; i < arrayTasks.Count; i++)
        {
            jarray.Add(arrayTasks[i].GetJSON());
        }
        jSON["tasks"] = jarray;

        return jSON;
    }
}
