/*
 * Describes a wand product: the shared product fields plus a wand ID. Create sets all five fields,
 * and GetJSON writes them as one flat JSON object with the ID as its ToString() text.
 */
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class DataWandEditor : DataProductEditor
{
    public Wands wandID;

    public static DataWandEditor Create(string name, int level, int priceInCoins, int priceInCristals, Wands wandID)
    {
        return new DataWandEditor { name = name, level = level, priceInCoins = priceInCoins, priceInCristals = priceInCristals, wandID = wandID};
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["wandID"] = wandID.ToString();

        jSON["name"] = name;
        jSON["level"] = level;
        jSON["priceInCoins"] = priceInCoins;
        jSON["priceInCristals"] = priceInCristals;
        return jSON;
    }
}
