/*
 * Shared product fields; each subclass writes them in its own GetJSON.
 */
using SimpleJSON;

[System.Serializable]
public class DataProductEditor
{
    public string name;
    public int level;
    public int priceInCoins;
    public int priceInCristals;
}
