/*
 * Holds the coin rules for headshot and body-shot rewards, the win bonus and the revive cost, and
 * writes them into one SimpleJSON object. There is no Create, so the fields are set directly.
 */
using SimpleJSON;

[System.Serializable]
public class DataGameParamsEdit
{
    public int winCoinsMinHeadShot;
    public int winCoinsMaxHeadShot;
    public int winCoinsMinBodyShot;
    public int winCoinsMaxBodyShot;
    public int winCoinsBonusStartAt;
    public float winCoinsBonusMult;
    public int reviveCoins;

    public JSONNode GetJSON()
    {
        JSONNode jSON = JSON.Parse("{}");
        // Keys differ from the field names here: the winCoins prefix is dropped.
        jSON["MinHeadShot"] = winCoinsMinHeadShot;
        jSON["MaxHeadShot"] = winCoinsMaxHeadShot;
        jSON["MinBodyShot"] = winCoinsMinBodyShot;
        jSON["MaxBodyShot"] = winCoinsMaxBodyShot;
        jSON["WinCoinsBonusStartAt"] = winCoinsBonusStartAt;
        jSON["WinCoinsBonusMult"] = winCoinsBonusMult;
        jSON["ReviveCoins"] = reviveCoins;
        return jSON;
    }
}
