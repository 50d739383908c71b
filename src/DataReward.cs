/*
 * One row of a chest reward table: a reward type and value ID, a min to max range, and a relative
 * weight used by the chest's weighted draw.
 */
using UnityEngine;

[System.Serializable]
public class DataReward
{
    [SerializeField] public RewardTypes rewardType;
    [SerializeField] public RewardValues rewardValueID;
    [SerializeField] public int min;
    [SerializeField] public int max;
    [SerializeField] public int possibility;

    public static DataReward Create(RewardTypes rewardType, RewardValues rewardValueID, int min, int max, int possibility)
    {
        DataReward dr = new DataReward();
        dr.rewardType = rewardType;
        dr.rewardValueID = rewardValueID;
        dr.min = min;
        dr.max = max;
        dr.possibility = possibility;
        return dr;
    }

    /// <summary>
    /// All five fields are enums or ints, so the copy shares no state with the source.
    /// </summary>
    public static DataReward CopyReward(DataReward dataReward)
    {
        DataReward dr = new DataReward()
        {
            rewardType = dataReward.rewardType,
            rewardValueID = dataReward.rewardValueID,
            min = dataReward.min,
            max = dataReward.max,
            possibility = dataReward.possibility,
        };

        return dr;
    }
}
