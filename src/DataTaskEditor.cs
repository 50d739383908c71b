/*
 * Describes one location task: a level range, an enemy total count, an enemy ID and a chest ID.
 * GetJSON serializes all five fields into a flat object.
 */
using SimpleJSON;

[System.Serializable]
public class DataTaskEditor
{
    public int levelMin;
    public int levelMax;
    public int enemyTotalCount;

    public Chars enemyID;
    public Chests chestID;

    public static DataTaskEditor Create(int levelMin, int levelMax, int enemyTotalCount, Chars enemyID, Chests chestID)
    {
        return new DataTaskEditor { levelMin = levelMin, levelMax = levelMax, enemyTotalCount = enemyTotalCount, enemyID = enemyID, chestID = chestID };
    }

    public JSONNode GetJSON()
    {
        var jSON = JSON.Parse("{}");
        // Both bounds are written as given; nothing here checks that levelMin is at most levelMax.
        jSON["levelMin"] = levelMin;
        jSON["levelMax"] = levelMax;
        jSON["enemyTotalCount"] = enemyTotalCount;
        jSON["enemyID"] = enemyID.ToString();
        jSON["chestID"] = chestID.ToString();
        return jSON;
    }
}
