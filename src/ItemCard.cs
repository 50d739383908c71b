/*
 * Drives one reward card in the chest-opening screen: the card starts face-down with a clickable
 * open button, SetData fills the hidden price face from a DataPrice, and one of two flip paths
 * reveals it. SetData first undoes whatever the previous reward did to the shared icon (colour,
 * rotation, scale, offset, child object), because the same card is refilled on every chest. The
 * player's pick goes through Trigger_ButtonClick_OpenCard, which plays "Flip" and shows particles.
 * The other cards go through AutoOpenCard, which plays "FlipScaled" and dims the price face.
 * ToDefault returns the card to its face-down state before the next chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCard : MonoBehaviour
{
    [SerializeField] private GameObject PointBottom;
    /// <summary>
    /// Price face of the card; its active state also tells AutoOpenCard whether the card is already
    /// revealed.
    /// </summary>
    [SerializeField] private GameObject GO_Price;
    [SerializeField] private Button Button_OpenCard;
    [SerializeField] private Image Image_PriceBackground;
    [SerializeField] private Image Image_PriceIcon;
    [SerializeField] private Text Text_PriceName;
    [SerializeField] private Text Text_PriceValue;
    /// <summary>
    /// Fades the price face: SetData puts it back to 1 and AutoOpenCard lowers it to 0.7 for cards
    /// the player did not pick.
    /// </summary>
    [SerializeField] private CanvasGroup _priceCanvasGroup;
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _prefabParticles;
    /// <summary>
    /// Particle instance created on the first player flip and then reused, so repeated flips do not
    /// spawn new copies.
    /// </summary>
    private GameObject _particles;

    /// <summary>
    /// SetData sets this to null, and AutoOpenCard only dims it when it is not null.
    /// </summary>
    private ItemChest _itemChest;

    /// <summary>
    /// Puts the card face-down for a new chest: the open button is shown and clickable again, and
    /// the particle object is hidden rather than destroyed so a later flip can reuse it.
    /// </summary>
    public void ToDefault()
    {
        Button_OpenCard.gameObject.SetActive(true);
        Button_OpenCard.interactable = true;
        EnableCard(true);

        if (_particles != null)
            _particles.SetActive(false);
    }

    /// <summary>
    /// The panel calls this with false on every card as soon as one is picked, so only one card can
    /// be chosen per chest.
    /// </summary>
    public void EnableCard(bool enable)
    {
        Button_OpenCard.interactable = enable;
    }

    /// <summary>
    /// Fills the price face for one reward; the reward type picks the background sprite, title,
    /// value text and icon sprite, and the reward value ID tunes icon scale and offset.
    /// </summary>
    public void SetData(DataPrice price)
    {
        string priceBackgroundName = string.Empty;
        string priceNameText = string.Empty;
        string priceValueText = string.Empty;
        string priceIconName = string.Empty;

        // Reset of the icon and text state a previous reward may have changed, so each branch
        // below starts from the same base.
        _itemChest = null;
        Text_PriceValue.color = new Color(0.29803923f, 0.2784314f, 0.2509804f);
        Image_PriceIcon.color = new Color(1f, 1f, 1f, 1f);
        Image_PriceIcon.transform.rotation = Quaternion.identity;
        Image_PriceIcon.transform.localScale = Vector3.one;
        // Only the first child is destroyed, and Destroy takes effect at the end of the frame.
        if (Image_PriceIcon.transform.childCount > 0)
            Destroy(Image_PriceIcon.transform.GetChild(0).gameObject);
        Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        _priceCanvasGroup.alpha = 1f;

        // Coins: the icon name comes from the enum name of the value ID, e.g. Gold2 gives
        // "shop_Gold2", drawn at 1.20549 times its native size and moved 24 units down.
        if (price.rewardType == RewardTypes.RandCoins)
        {
            priceBackgroundName = "shop_chest_card_coins";
            priceNameText = "COINS";
            priceValueText = price.value.ToString();
            priceIconName = "shop_" + price.rewardValueID;

            // The icon name is built as "shop_" plus an enum name here, so it is never empty and
            // the icon is always loaded.
            if (priceIconName != string.Empty)
            {
                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Other(priceIconName);
                Image_PriceIcon.SetNativeSize();

                float iconScale = 1.0f;
                if (price.rewardValueID == RewardValues.Gold1)
                {
                    iconScale = 1.60000f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -16f);
                }
                else if (price.rewardValueID == RewardValues.Gold2)
                {
                    iconScale = 1.2054900f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -24f);
                }
                else if (price.rewardValueID == RewardValues.Gold3)
                {
                    iconScale = 0.90000f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 9f);
                }
                // Scale is applied after SetNativeSize, so it multiplies the sprite's own pixel
                // size. Value IDs without a case keep 1 and the zero offset set above.
                Image_PriceIcon.transform.localScale = Vector3.one * iconScale;
            }
        }
        else if (price.rewardType == RewardTypes.RandCrystals)
        {
            priceBackgroundName = "shop_chest_card_crystal";
            priceNameText = "GEMS";
            priceValueText = price.value.ToString();
            priceIconName = "shop_" + price.rewardValueID;

            if (priceIconName != string.Empty)
            {
                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Other(priceIconName);
                Image_PriceIcon.SetNativeSize();

                float iconScale = 1.0f;
                if (price.rewardValueID == RewardValues.Crystal1)
                {
                    iconScale = 0.80000f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -16f);
                }
                else if (price.rewardValueID == RewardValues.Crystal2)
                {
                    iconScale = 1.10000f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -16f);
                }
                else if (price.rewardValueID == RewardValues.Crystal3)
                {
                    iconScale = 1.00000f;
                    Image_PriceIcon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -4f);
                }
                Image_PriceIcon.transform.localScale = Vector3.one * iconScale;
            }
        }
        else if (price.rewardType == RewardTypes.Boost_BIGWAND || price.rewardType == RewardTypes.Boost_POWERSHOT || price.rewardType == RewardTypes.Boost_SHIELD || price.rewardType == RewardTypes.Boost_X2)
        {
            priceBackgroundName = "shop_chest_card_boost";
            priceNameText = "Boost " + price.rewardValueID.ToString();
            priceValueText = price.value.ToString() + " secs";
            priceIconName = "shop_boost_" + price.rewardValueID;

            if (priceIconName != string.Empty)
            {
                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Other(priceIconName);
                Image_PriceIcon.SetNativeSize();

                float iconScale = 1.0f;
                if (price.rewardValueID == RewardValues.BIGWAND)
                {
                    iconScale = 1.847065f;
                }
                else if (price.rewardValueID == RewardValues.SHIELD)
                {
                    iconScale = 1.847065f;
                }
                else if (price.rewardValueID == RewardValues.POWERSHOT)
                {
                    iconScale = 1.847065f;
                }
                else if (price.rewardValueID == RewardValues.X2)
                {
                    iconScale = 1.642575f;
                }
                Image_PriceIcon.transform.localScale = Vector3.one * iconScale;
            }
        }
        else if (price.rewardType == RewardTypes.ItemChar)
        {
            priceBackgroundName = "shop_chest_card_item";
            priceNameText = "Character";
            priceValueText = string.Empty;
            priceIconName = price.rewardValueID.ToString();

            if (priceIconName != string.Empty)
            {
                Chars chr = (Chars)System.Enum.Parse(typeof(Chars), priceIconName);

                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Char(chr);
                Image_PriceIcon.SetNativeSize();
                Image_PriceIcon.transform.localScale = Vector3.one * 0.8275736f;
            }
        }
        else if (price.rewardType == RewardTypes.ItemWand)
        {
            priceBackgroundName = "shop_chest_card_item";
            priceNameText = "Wand";
            priceValueText = string.Empty;
            priceIconName = price.rewardValueID.ToString();
            Image_PriceIcon.transform.Rotate(0f, 0f, 45f);
            Image_PriceIcon.transform.localScale = Vector3.one * 1.3000f;

            if (priceIconName != string.Empty)
            {
                Wands wand = (Wands)System.Enum.Parse(typeof(Wands), priceIconName);

                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Wand(wand);
                Image_PriceIcon.SetNativeSize();
                // This scale replaces the 1.3 set just before, because the parsed name is
                // non-empty.
                Image_PriceIcon.transform.localScale = Vector3.one * 0.4361915f;
            }
        }
        else if (price.rewardType == RewardTypes.ItemSpell)
        {
            priceBackgroundName = "shop_chest_card_spell";
            priceNameText = "Spell";

            string priceStringValue = price.rewardValueID.ToString();
            Spells spell = (Spells)System.Enum.Parse(typeof(Spells), priceStringValue);
            DataSpell dataSpell = ManagerGame.Instance.GetSpellByID(spell);
            priceValueText = dataSpell.Name;
            // Placeholder that only lets the following non-empty check pass, since the spell icon
            // is looked up by enum and not by name.
            priceIconName = "---";

            Text_PriceValue.color = new Color(0.2901961f, 0.87058824f, 0.9411765f);

            if (priceIconName != string.Empty)
            {
                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Spell(spell);
                Image_PriceIcon.SetNativeSize();
                Image_PriceIcon.transform.localScale = Vector3.one * 0.6610051f;
            }
        }
        else if (price.rewardType == RewardTypes.ItemChest)
        {
            priceBackgroundName = "shop_chest_card_item";
            priceNameText = "Chest";
            priceValueText = price.rewardValueID.ToString();
            string priceStringValue = price.rewardValueID.ToString();
            Chests chest = (Chests)System.Enum.Parse(typeof(Chests), priceStringValue);

            priceIconName = "chest_" + ManagerGame.Instance.ChestIDToIndex(chest);

            if (priceIconName != string.Empty)
            {
                Image_PriceIcon.sprite = ManagerResources.Instance.GetSprite_Chest(priceIconName);
                Image_PriceIcon.SetNativeSize();
                Image_PriceIcon.transform.localScale = Vector3.one * 0.4187169f;
            }
        }

        // If the reward type matched no branch, both texts and the background name stay empty, and
        // the icon keeps the sprite from the previous reward with the reset transform.
        Text_PriceName.text = priceNameText;
        Text_PriceValue.text = priceValueText;
        Image_PriceBackground.sprite = ManagerResources.Instance.GetSprite_Other(priceBackgroundName);

    }

    /// <summary>
    /// Reveals a card the player did not pick. The early return skips a card whose price face is
    /// already active, so a card is never flipped twice.
    /// </summary>
    public void AutoOpenCard()
    {
        if (GO_Price.activeSelf)
            return;

        Button_OpenCard.interactable = false;
        if(_itemChest != null)
        _itemChest.SetAlpha(0.3f);
        _animator.SetTrigger("FlipScaled");
        GO_Price.SetActive(true);
        Button_OpenCard.gameObject.SetActive(false);
        // The dimmed alpha marks this reward as not won; SetData restores it to 1 on the next
        // chest.
        _priceCanvasGroup.alpha = 0.7f;

        ManagerSounds.PlayEffect("fx_cardflip");
    }

    /// <summary>
    /// Reveal for the card the player picked: it flips without the scaled animation, keeps full
    /// alpha and plays the extra success sound.
    /// </summary>
    public void Trigger_ButtonClick_OpenCard()
    {

        _animator.SetTrigger("Flip");
        GO_Price.SetActive(true);
        Button_OpenCard.gameObject.SetActive(false);

        // Unity's object bool check is false until the prefab has been instantiated once under
        // this card.
        if (_particles)
        {
            _particles.SetActive(true);  
        }
        else
        {
            _particles = Instantiate(_prefabParticles, transform);
        }
            

        ManagerSounds.PlayEffect("fx_cardflip");
        ManagerSounds.PlayEffect("fx_success1");
    }
}
