/*
 * Describes one level by its number and tower count, with a list of chest entries. Create starts
 * the list empty, and AddChest appends one DataChestOnLineEdit per call with no duplicate check.
 * GetJSON nests those entries under the chests key in insertion order.
 */
using SimpleJSON;
using System.Collections.Generic;

[System.Serializable]
public class DataLevelEdit
{
    public int level;
    public int towerCount;

    #region Elements
    public List<DataChestOnLineEdit> arrayDataChest;
    #endregion

    public static DataLevelEdit Create(int level, int towerCount)
    {
        return new DataLevelEdit { level = level, towerCount = towerCount, arrayDataChest = new List<DataChestOnLineEdit>() };
    }

    public void AddChest(Chests chestID, float percent)
    {
        arrayDataChest.Add(DataChestOnLineEdit.Create(chestID, percent));
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["level"] = level;
        jSON["towerCount"] = towerCount;

        JSONArray jarray = new JSONArray();
        for (int i = 0; i < arrayDataChest.Count; i++)
        {
            jarray.Add(arrayDataChest[i].GetJSON());
        }
        jSON["chests"] = jarray;

        return jSON;
    }
}
