/*
 * Describes a chest product and the reward table it draws from, where each DataReward gives a
 * type, a min to max range and a weight. GetRewardsListForShop folds the table into one summary
 * entry per reward type for display. GetReward draws up to three entries by weight without
 * replacement and turns each through CreatePrice into a concrete DataPrice, whose random item
 * picks are shifted by the player level capped at 24. Entries that yield nothing are skipped, and
 * a short result is padded with its first prize.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataChest : DataProduct
{
    [SerializeField] private Chests _chestID;
    [SerializeField] private ChestType _chestType;
    [SerializeField] private string _image;
    [SerializeField] private Color _colorWood;
    [SerializeField] private Color _colorFrame;

    [SerializeField] List<DataReward> _arrayRewards;

    public static DataChest Create(Chests chestID, ChestType chestType, string name, int level, int priceInCoins, int priceInCrystals)
    {
        DataChest data = new DataChest();
        data._productID = chestID.ToString();
        data._productType = ProductTypeGame.Chest;
        data._chestType = chestType;
        // Init reads the stored open state under the chest ID set just above.
        data.Init();

        data._chestID = chestID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;
        data._arrayRewards = new List<DataReward>();
        return data;
    }

    public void SetData(string image, Color colorWood, Color colorFrame, string name, int level, int priceInCoins, int priceInCristals)
    {
        _image = image;
        _colorWood = colorWood;
        _colorFrame = colorFrame;
        // Passes the remaining values to the base four-argument SetData.
        SetData(name, level, priceInCoins, priceInCristals);
    }

    /// <summary>
    /// Empty override, so opening a chest neither changes _productState nor writes to PlayerPrefs.
    /// </summary>
    public override void Open()
    {
    }

    public Chests ChestID
    {
        get { return _chestID; }
    }

    public ChestType ChestType
    {
        get { return _chestType; }
    }

    public Color ColorWood
    {
        get { return _colorWood; }
    }

    public Color ColorFrame
    {
        get { return _colorFrame; }
    }

    public void ClearRewards()
    {
        // Replaces the list instead of emptying it, so a list obtained earlier from ArrayRewards
        // keeps its old entries.
        _arrayRewards = new List<DataReward>();
    }

    public void AddReward(DataReward dataReward)
    {
        _arrayRewards.Add(dataReward);
    }

    /// <summary>
    /// Linear search over the types collected so far; the list is only read here.
    /// </summary>
    private bool CheckIfHasRewardType(ref List<RewardTypes> arrayRewardTypes, RewardTypes rewardTypes)
    {
        for (int i = 0; i < arrayRewardTypes.Count; i++)
        {
            if (arrayRewardTypes[i] == rewardTypes)
            {
                return true;
            }
        }

        return false;
    }

    private DataReward CreateNewDataReward(RewardTypes rewardTypes)
    {
        DataReward dataReward = new DataReward();
        // Seeds min high and max low so the first matching entry overwrites both.
        dataReward.min = 1000;
        dataReward.max = -1000;
        dataReward.possibility = 0;

        for (int i = 0; i < _arrayRewards.Count; i++)
        {
            // Merges every entry of the type: entries with ranges 2..5 and 4..9 yield 2..9. The
            // weight stays 0 and the value ID comes from the last match.
            if (_arrayRewards[i].rewardType == rewardTypes)
            {
                if (_arrayRewards[i].min < dataReward.min)
                {
                    dataReward.min = _arrayRewards[i].min;
                }

                if (_arrayRewards[i].max > dataReward.max)
                {
                    dataReward.max = _arrayRewards[i].max;
                }

                dataReward.rewardType = rewardTypes;
                dataReward.rewardValueID = _arrayRewards[i].rewardValueID;
            }
        }

        return dataReward;
    }
    
    public List<DataReward> GetRewardsListForShop()
    {
        List<RewardTypes> rewardTypes = new List<RewardTypes>();

        List<DataReward> arrayDataRewards = new List<DataReward>();

        for (int i = 0; i < _arrayRewards.Count; i++)
        {
            // Collects distinct types in the order of their first appearance, so the summary
            // follows the table order.
            if (!CheckIfHasRewardType(ref rewardTypes, _arrayRewards[i].rewardType))
            {
                rewardTypes.Add(_arrayRewards[i].rewardType);
            }
        }

        for (int i = 0; i < rewardTypes.Count; i++)
        {
            arrayDataRewards.Add(CreateNewDataReward(rewardTypes[i]));
        }

        return arrayDataRewards;
    }

    public List<DataReward> ArrayRewards
    {
        get { return _arrayRewards; }
    }

    private DataPrice CreatePrice(DataReward dataReward)
    {
        DataPrice dataPrice = new DataPrice();
        int playerLevel = ManagerGame.Instance.Player.Level;
        // Player level is capped at 24 before it offsets the random item ranges.
        if (playerLevel > 24)
        {
            playerLevel = 24;
        }

        if (dataReward.rewardType == RewardTypes.RandChar)
        {
            // The range is relative to the player: at level 10 with min -2 and max 1 the character
            // is drawn from levels 8 to 11. A null result makes this entry give no prize.
            DataChar dataChar = ManagerGame.Instance.GetRandomCharInRange(playerLevel + dataReward.min, playerLevel + dataReward.max);
            if (dataChar != null)
            {
                dataPrice.rewardType = RewardTypes.ItemChar;
                string strType = dataChar.CharID.ToString();
                // The character ID is carried over by name, so RewardValues needs a member with
                // the same name or Enum.Parse throws.
                dataPrice.rewardValueID = (RewardValues)System.Enum.Parse(typeof(RewardValues), strType);
                dataPrice.value = 0;
            }
            else
            {
                return null;
            }
        }
        else if (dataReward.rewardType == RewardTypes.RandWand)
        {
            DataWand dataWand = ManagerGame.Instance.GetRandomWandInRange(playerLevel + dataReward.min, playerLevel + dataReward.max);
            if (dataWand != null)
            {
                dataPrice.rewardType = RewardTypes.ItemWand;
                string strType = dataWand.WandID.ToString();
                dataPrice.rewardValueID = (RewardValues)System.Enum.Parse(typeof(RewardValues), strType);
                dataPrice.value = 0;
            }
            else
            {
                return null;
            }
        }
        else if (dataReward.rewardType == RewardTypes.RandSpell)
        {
            DataSpell dataSpell = ManagerGame.Instance.GetRandomSpellInRange(playerLevel + dataReward.min, playerLevel + dataReward.max);
            if (dataSpell != null)
            {
                dataPrice.rewardType = RewardTypes.ItemSpell;
                string strType = dataSpell.SpellID.ToString();
                dataPrice.rewardValueID = (RewardValues)System.Enum.Parse(typeof(RewardValues), strType);
                dataPrice.value = 0;
            }
            else
            {
                return null;
            }
        }
        else if (dataReward.rewardType == RewardTypes.RandCoins)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            // Random.Range with ints excludes the upper bound, hence the +1: min 5 and max 10
            // gives 5 to 10 inclusive.
            dataPrice.value = Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if (dataReward.rewardType == RewardTypes.RandCrystals)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if (dataReward.rewardType == RewardTypes.Boost_BIGWAND ||
            dataReward.rewardType == RewardTypes.Boost_POWERSHOT ||
            dataReward.rewardType == RewardTypes.Boost_SHIELD ||
            dataReward.rewardType == RewardTypes.Boost_X2)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if (dataReward.rewardType == RewardTypes.ItemChar)
        {
            // Fixed items keep the table's value ID and carry no amount.
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemWand)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemSpell)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemChest)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }

        // A reward type not handled above returns a DataPrice whose fields are left at their
        // defaults.
        return dataPrice;
    }

    public DataPrice[] GetReward()
    {
        // Works on a copy so the weighted draws can remove entries without touching the chest's
        // table.
        List<DataReward> arrayFakeRewards = new List<DataReward>();

        for (int i = 0; i < _arrayRewards.Count; i++)
        {
            arrayFakeRewards.Add(_arrayRewards[i]);
        }

        DataPrice[] arrayRewardsChest = new DataPrice[3];
        int index = -1;

        // Each pass removes one entry, so the loop ends once the table runs out or three prizes
        // are found.
        while (arrayFakeRewards.Count > 0)
        {
            DataReward dataReward = GetReward(ref arrayFakeRewards);
            DataPrice dataPrice = CreatePrice(dataReward);

            // Null prices come from random item ranges with no match; they use up their entry but
            // take no slot.
            if (dataPrice != null)
            {
                index++;
                arrayRewardsChest[index] = dataPrice;
                if (index == 2)
                {
                    return arrayRewardsChest;
                }
            }
        }

        // No entry produced a prize.
        if (index == -1)
        {
            return null;
        }

        // Pads the rest with the first prize: two prizes a and b give a, b, a.
        for (int i = index + 1; i < 3; i++)
        {
            arrayRewardsChest[i] = arrayRewardsChest[0];
        }

        return arrayRewardsChest;
    }

    /// <summary>
    /// Weighted pick that also removes the chosen entry from the list passed in. The roll is in [0,
    /// total), and it is compared with &lt; against running sums. With weights 10 and 30, a roll
    /// of 0 to 9 picks the first entry and 10 to 39 picks the second.
    /// </summary>
    private DataReward GetReward(ref List<DataReward> array)
    {
        int totalWeight = 0;

        for (int i = 0; i < array.Count; i++)
        {
            totalWeight += array[i].possibility;
        }

        DataReward dataReward = null;

        int value = Random.Range(0, totalWeight);
        int currentWeight = 0;

        for (int i = 0; i < array.Count; i++)
        {
            currentWeight += array[i].possibility;

            if (value < currentWeight)
            {
                dataReward = array[i];
                array.RemoveAt(i);
                break;
            }
        }

        return dataReward;
    }
}
