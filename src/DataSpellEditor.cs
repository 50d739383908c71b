/*
 * Describes a spell product: the shared product fields plus a spell ID. Create builds it, and
 * GetJSON writes it to one flat JSON object with the spell ID as its ToString() text.
 */
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class DataSpellEditor : DataProductEditor
{
    public Spells spellID;

    public static DataSpellEditor Create(string name, int level, int priceInCoins, int priceInCristals, Spells spellID)
    {
        return new DataSpellEditor { name = name, level = level, priceInCoins = priceInCoins, priceInCristals = priceInCristals, spellID = spellID };
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["spellID"] = spellID.ToString();

        jSON["name"] = name;
        jSON["level"] = level;
        jSON["priceInCoins"] = priceInCoins;
        jSON["priceInCristals"] = priceInCristals;
        return jSON;
    }
}
