using SimpleJSON;

/// <summary>
/// One possible reward of a chest: its type, which item or value it gives, the amount range and its
/// weight among the chest's rewards.
/// </summary>
[System.Serializable]
public class DataRewardEditor
{
    public RewardTypes rewardType;
    public RewardValues valueID;
    public int min;
    public int max;
    public int possibility;

    public static DataRewardEditor Create(RewardTypes rewardType, RewardValues valueID, int min, int max, int possibility)
    {
        return new DataRewardEditor { rewardType = rewardType, valueID = valueID, min = min, max = max, possibility = possibility };
    }

    public JSONNode GetJSON()
    {
        // Both enums are written by name; ManagerGame parses "rewardType" and "valueID" back with
        // Enum.Parse.
        JSONNode jSON = JSON.Parse("{}");
        jSON["rewardType"] = rewardType.ToString();
        jSON["valueID"] = valueID.ToString();
        jSON["min"] = min;
        jSON["max"] = max;
        jSON["possibility"] = possibility;
        return jSON;
    }
}
