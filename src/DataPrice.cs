/*
 * A concrete prize from a chest: a reward type, a value ID, and an amount that CreatePrice rolls
 * for coins, crystals and boosts and leaves at 0 for items.
 */
using UnityEngine;

[System.Serializable]
public class DataPrice
{
    [SerializeField] public RewardTypes rewardType;
    [SerializeField] public RewardValues rewardValueID;
    [SerializeField] public int value;

    public static DataPrice Create(RewardTypes rewardType, RewardValues rewardValuesID, int value)
    {
        DataPrice dp = new DataPrice();
        dp.rewardType = rewardType;
        dp.rewardValueID = rewardValuesID;
        dp.value = value;
        return dp;
    }
}
