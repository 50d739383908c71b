using SimpleJSON;

/// <summary>
/// A coin pack of the bank: the coins it gives and its price in crystals.
/// </summary>
[System.Serializable]
public class DataShopCoinsEditor
{
    public ShopCoins shopCoinsID;
    public int coins;
    public int crystals;

    public static DataShopCoinsEditor Create(ShopCoins shopCoinsID, int coins, int crystals)
    {
        return new DataShopCoinsEditor { shopCoinsID = shopCoinsID, coins = coins, crystals = crystals };
    }

    public JSONNode GetJSON()
    {
        // The pack is written by enum name, the amounts as plain integers.
        JSONNode jSON = JSON.Parse("{}");
        jSON["shopCoinsID"] = shopCoinsID.ToString();
        jSON["coins"] = coins;
        jSON["crystals"] = crystals;
        return jSON;
    }
}
