/*
 * Pairs a chest ID with a float percent and serializes it as one JSON object, the entry type of a
 * level's chests array.
 */
using SimpleJSON;

[System.Serializable]
public class DataChestOnLineEdit
{
    public Chests chestID;
    public float percent;

    public static DataChestOnLineEdit Create(Chests chestID, float percent)
    {
        return new DataChestOnLineEdit { chestID = chestID, percent = percent };
    }

    public JSONNode GetJSON()
    {
        var jSON = JSON.Parse("{}");
        jSON["chestID"] = chestID.ToString();
        jSON["percent"] = percent;
        return jSON;
    }
}
