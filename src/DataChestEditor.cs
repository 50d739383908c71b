/*
 * Describes a chest product: the shared product fields, a chest ID and type, and a list of
 * possible rewards. Create starts the reward list empty, and AddDataReward appends one entry per
 * call in call order. GetJSON writes the chest with a rewards array in that same order.
 */
using SimpleJSON;
using System.Collections.Generic;

[System.Serializable]
public class DataChestEditor : DataProductEditor
{
    public Chests chestID;
    public ChestType chestType;

    #region Elements
    /// <summary>
    /// Create is what builds this list, and AddDataReward and GetJSON both expect it to be
    /// non-null.
    /// </summary>
    public List<DataRewardEditor> arrayRewards;
    #endregion

    public static DataChestEditor Create(string name, int level, int priceInCoins, int priceInCristals, Chests chestID, ChestType chestType)
    {
        return new DataChestEditor { name = name, level = level, priceInCoins = priceInCoins, priceInCristals = priceInCristals, chestID = chestID, chestType = chestType, arrayRewards = new List<DataRewardEditor>() };
    }

    public void AddDataReward(RewardTypes rewardType, RewardValues rewardValuesID, int min, int max, int possibility)
    {
        arrayRewards.Add(DataRewardEditor.Create(rewardType, rewardValuesID, min, max, possibility));
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["chestID"] = chestID.ToString();
        jSON["chestType"] = chestType.ToString();

        jSON["name"] = name;
        jSON["level"] = level;
        jSON["priceInCoins"] = priceInCoins;
        jSON["priceInCristals"] = priceInCristals;

        JSONArray jarray = new JSONArray();
        for (int i = 0; i < arrayRewards.Count; i++)
        {
            jarray.Add(arrayRewards[i].GetJSON());
        }
        jSON["rewards"] = jarray;

        return jSON;
    }

    /// <summary>
    /// Scales a 0–1 color channel to the 0–255 range by truncation, so 0.5 becomes 127.5 and
    /// returns 127.
    /// </summary>
    public int ConvertColor(float color)
    {
        return (int)(color * 255);
    }
}
