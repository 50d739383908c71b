using System;
using System.IO;
using UnityEngine;


[Serializable]
public class EncryptedData
{
    public int encCoins;
    public int encCrystals;

    public bool isFake;
    public static bool isFakeStatic;

    private static string pathData = string.Empty;
    static EncryptedData _instance;

    public EncryptedData()
    {
    }

    public static EncryptedData Instance => _instance;

    /// <summary>
    /// Builds the instance from the file, or when it is missing or empty from the PlayerPrefs
    /// balances, and must run before Instance is used.
    /// </summary>
    public static void LoadData()
    {
        //path for saving data
        pathData = Application.persistentDataPath + "/dt1.dat";

        int coins = PlayerPrefs.GetInt("PlayerCoins");
        int crystals = PlayerPrefs.GetInt("PlayerCrystals");

        bool isFake;
        // A crystal balance of 1000000 or more zeroes both balances and marks the data as fake.
        if (1000000 <= crystals)
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
            PlayerPrefs.SetInt("PlayerCrystals", 0);
            isFake = true;
            coins = 0;
            crystals = 0;
        }
        else
        {
            isFake = false;
        }


        try
        {
            // When the file holds data, its values win over the PlayerPrefs balances just read.
            if (!File.Exists(pathData) || new FileInfo(pathData).Length == 0)
            {
                _instance = new EncryptedData();
                _instance.encCoins = coins;
                _instance.encCrystals = crystals;
                _instance.isFake = isFake;

                File.WriteAllText(pathData, JsonUtility.ToJson(_instance));
            }
            else
            {
                _instance = JsonUtility.FromJson<EncryptedData>(File.ReadAllText(pathData));
            }
        }
        catch (Exception ex) when (ex is IOException || ex is ArgumentException)
        {
            _instance = new EncryptedData();
            _instance.encCoins = coins;
            _instance.encCrystals = crystals;
            _instance.isFake = isFake;
        }

        isFakeStatic = _instance.isFake;
    }

    /// <summary>
    /// Does nothing before LoadData; write errors are swallowed, so the file may lag behind memory.
    /// </summary>
    public static void SaveData()
    {
        if (_instance == null)
            return;

        try
        {
            File.WriteAllText(pathData, JsonUtility.ToJson(_instance));
        }
        catch (IOException)
        {
        }
    }
}
