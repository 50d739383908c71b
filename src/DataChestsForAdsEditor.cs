using SimpleJSON;

/// <summary>
/// A chest that a rewarded video can give, with its weight among those chests.
/// </summary>
[System.Serializable]
public class DataChestsForAdsEditor
{
    public Chests chestID;
    public int possibility;

    public static DataChestsForAdsEditor Create(Chests chestID, int possibility)
    {
        return new DataChestsForAdsEditor { chestID = chestID, possibility = possibility };
    }

    public JSONNode GetJSON()
    {
        // Chest is written by enum name, possibility as a plain integer.
        JSONNode jSON = JSON.Parse("{}");
        jSON["chestID"] = chestID.ToString();
        jSON["possibility"] = possibility;
        return jSON;
    }
}
