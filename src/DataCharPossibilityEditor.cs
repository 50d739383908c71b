/*
 * Pairs an enemy character ID with a possibility value and serializes the pair as a two-key JSON
 * object, the entry type of a location's chars array.
 */
using SimpleJSON;

[System.Serializable]
public class DataCharPossibilityEditor
{
    public Chars enemyID;
    public int possibility;

    public static DataCharPossibilityEditor Create(Chars enemyID, int possibility)
    {
        return new DataCharPossibilityEditor { enemyID = enemyID, possibility = possibility };
    }

    public JSONNode GetJSON()
    {
        var jSON = JSON.Parse("{}");
        jSON["enemyID"] = enemyID.ToString();
        jSON["possibility"] = possibility;
        return jSON;
    }
}
