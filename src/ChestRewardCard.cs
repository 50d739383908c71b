/*
 * Fills one reward card in a chest's contents view from a DataReward. It picks a name, a value
 * line, a background sprite name and an icon sprite name by reward type, loads both sprites
 * through ManagerResources, and adds a Floating component the first time the card is filled. Boost
 * rewards take their own branch: it applies the sprites and text there, sizes the icon to its
 * sprite, scales it by boost type and returns early. Coin, gem and item-style rewards all reach
 * one shared block at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestRewardCard : MonoBehaviour
{
	[SerializeField]
	private Image Image_Background;
	[SerializeField]
	private Image Image_Icon;
	[SerializeField]
	private Text Text_Name;
	[SerializeField]
	private Text Text_Value;

	private Floating _floating;

	public void Init(DataReward reward)
	{
		string name = string.Empty;
		string background = string.Empty;
		string icon = string.Empty;
		string value = string.Empty;
        string text = string.Empty;
		bool isChest = false;

		// Reset on every call because the boost branch overwrites this scale, so a card reused
		// after a boost would otherwise keep that boost's scale.
		Image_Icon.transform.localScale = Vector3.one * 1.1f;

		if (reward.rewardType == RewardTypes.RandCoins)
		{
			text = "COINS";
            // The range shows as min-max; for example, min 50 and max 100 gives "50-100".
            value = reward.min + "-" + reward.max;
            background = "shop_chest_card_coins";
			icon = "shop_" + reward.rewardValueID;
        }
        else if (reward.rewardType == RewardTypes.RandCrystals)
        {
            text = "GEMS";
            value = reward.min + "-" + reward.max;
            background = "shop_chest_card_crystal";
            icon = "shop_" + reward.rewardValueID;
        }
        else if (reward.rewardType == RewardTypes.Boost_BIGWAND || reward.rewardType == RewardTypes.Boost_POWERSHOT || reward.rewardType == RewardTypes.Boost_SHIELD || reward.rewardType == RewardTypes.Boost_X2)
        {
            // Boost cards use rewardValueID as text for the name and show a seconds range, such as
            // "5-10 sec".
            text = reward.rewardValueID.ToString();
            value = reward.min + "-" + reward.max + " sec";
            background = "shop_chest_card_boost";
            icon = "shop_boost_" + reward.rewardValueID.ToString();

            Image_Background.sprite = ManagerResources.Instance.GetSprite_Other(background);
            Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other(icon);
            Text_Name.text = text;
            Text_Value.text = value;

            if (_floating == null)
            {
                AddFloating();
            }

            // The icon takes its sprite's pixel size first, so the per-type factors below scale
            // that size rather than the layout size.
            Image_Icon.SetNativeSize();


            if (reward.rewardType == RewardTypes.Boost_BIGWAND)
            {
                Image_Icon.transform.localScale = Vector3.one * 0.9f;
            }
            else if (reward.rewardType == RewardTypes.Boost_POWERSHOT)
            {
                Image_Icon.transform.localScale = Vector3.one * 1.1f;
            }
            else if (reward.rewardType == RewardTypes.Boost_SHIELD)
            {
                Image_Icon.transform.localScale = Vector3.one * 0.9f;
            }
            else if (reward.rewardType == RewardTypes.Boost_X2)
            {
                Image_Icon.transform.localScale = Vector3.one * 0.88f;
            }

            // Returns so the shared assignment block below does not run a second time.
            return;
        }
        else if(reward.rewardType == RewardTypes.RandChar)
		{
			text = "HERO";
			icon = "shop_chest_randchar";
			isChest = true;
		}
		else if (reward.rewardType == RewardTypes.RandWand)
		{
			text = "WAND";
			icon = "shop_chest_randwand";
			isChest = true;
		}
		else if (reward.rewardType == RewardTypes.RandSpell)
		{
			text = "SPELL";
			icon = "shop_chest_randspell";
            isChest = true;
		}
        else
        {
            // Any reward type not matched above is shown as a generic chest.
            text = "CHEST";
            icon = "shop_chest_randchest";
            isChest = true;
        }

        // Item-style rewards share the PREMIUM label and the item background instead of a numeric
        // range.
        if (isChest)
		{
			value = "PREMIUM";
            background = "shop_chest_card_item";
		}

		Image_Background.sprite = ManagerResources.Instance.GetSprite_Other(background);
		Image_Icon.sprite = ManagerResources.Instance.GetSprite_Other(icon);
		Text_Name.text = text;
		Text_Value.text = value;

		if (_floating == null)
		{
			AddFloating();
		}
	}

	/// <summary>
	/// Gives each card a random amplitude and speed so side-by-side cards don't bob in step.
	/// Callers run this only while _floating is null, so each card gets one component.
	/// </summary>
	private void AddFloating()
	{
		_floating = gameObject.AddComponent<Floating>();
		_floating.amplitude = Random.Range(0.025f, 0.05f);
		_floating.speed = Random.Range(1.5f, 2f);
	}
}
