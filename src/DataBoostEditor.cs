/*
 * Holds one boost's editor data (boost ID, display name and coin price) and turns it into a
 * SimpleJSON object. Create builds it and GetJSON serializes it.
 */
using SimpleJSON;

[System.Serializable]
public class DataBoostEditor
{
    public Boosts boostID;
    public string name;
    public int priceInCoins;

    public static DataBoostEditor Create(Boosts boostID, string name, int priceInCoins)
    {
        return new DataBoostEditor { boostID = boostID, name = name, priceInCoins = priceInCoins };
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["boostID"] = boostID.ToString();
        jSON["name"] = name;
        jSON["priceInCoins"] = priceInCoins;
        return jSON;
    }
}
