/*
 * Links a school to a character and a text, and serializes them as one JSON object. Note that
 * charID is written under the key defaultCharID, not charID.
 */
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class DataSchoolEdit
{
    public Schools schoolID;
    public Chars charID;
    public string text;

    public static DataSchoolEdit Create(Schools schoolID, Chars charID, string text)
    {
        return new DataSchoolEdit { schoolID = schoolID, charID = charID, text = text };
    }

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        jSON["schoolID"] = schoolID.ToString();
        jSON["defaultCharID"] = charID.ToString();
        jSON["text"] = text;
        return jSON;
    }
}
