/*
 * Describes a playable character for export: the shared product fields from DataProductEditor plus
 * the character's ID, starting wand and spell, school and shop flag. Create fills every field in
 * one call, and GetJSON writes them all to one flat SimpleJSON object.
 */
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class DataCharEditor : DataProductEditor
{
    public Chars charID;

    public Wands defaultWandID;
    public Spells defaultSpellID;

    public Schools schoolID;

    public bool inShop;

    public static DataCharEditor Create(string name, int level, int priceInCoins, int priceInCristals, Chars charID, Wands defaultWandID, Spells defaultSpellID, Schools schoolID, bool inShop)
    {
        return new DataCharEditor { name = name, level = level, priceInCoins = priceInCoins, priceInCristals = priceInCristals, charID = charID, defaultWandID = defaultWandID, defaultSpellID = defaultSpellID, schoolID = schoolID, inShop = inShop};
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        // IDs are written as their ToString() text, while inShop goes out as a JSON boolean and
        // level and prices as JSON numbers.
        jSON["charID"] = charID.ToString();
        jSON["defaultWandID"] = defaultWandID.ToString();
        jSON["defaultSpellID"] = defaultSpellID.ToString();
        jSON["inShop"] = inShop;

        jSON["schoolID"] = schoolID.ToString();

        jSON["name"] = name;
        jSON["level"] = level;
        jSON["priceInCoins"] = priceInCoins;
        jSON["priceInCristals"] = priceInCristals;
        return jSON;
    }
}
