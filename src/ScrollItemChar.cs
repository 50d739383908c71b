/*
 * One character card in the shop's scrolling list. Its sibling index picks the character from
 * ManagerGame's shop array. It redraws outline, lock, new badge, tag, backgrounds, icon tint,
 * question mark and gift marker whenever Shop reports a selection, a change or a purchase of the
 * selected character. Clicking selects the character and makes it the active one when owned. A
 * closed character too far above the player's level is refused with an animation and a sound. Shop
 * handlers are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollItemChar : ScrollItem, IPointerClickHandler
{
	[SerializeField]
	private GameObject GO_Outline;
	[SerializeField]
	private GameObject GO_New;
	[SerializeField]
	private GameObject GO_Lock;
	[SerializeField]
	private GameObject GO_Tag;
    [SerializeField]
    private GameObject GO_Question;
    [SerializeField]
	private Image Image_CardBackground;
	[SerializeField]
	private Image Image_LevelBackground;
    [SerializeField]
    private Image Image_Icon;
    [SerializeField]
	private Image Image_Tag;
	[SerializeField]
	private Text Text_Level;
	[SerializeField]
	private Text Text_Tag;

	private DataChar _char;
	private GameObject _giftItem;

	private void Start()
	{
		_giftItem = null;

		Shop.OnCharSelected += OnCharSelected;
		Shop.OnCharChanged += OnCharChanged;
		Shop.OnProductPurchased += OnProductPurchased;

		Init();
		UpdateUI();
	}

	private void OnDestroy()
	{
		Shop.OnCharSelected -= OnCharSelected;
		Shop.OnCharChanged -= OnCharChanged;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	private void Init()
	{
		// Relies on the card's order under its parent matching the order of arrayCharsShop.
		_char = ManagerGame.Instance.arrayCharsShop[transform.GetSiblingIndex()];

		name = "GO_" + _char.Name;
		Image_Icon.sprite = ManagerResources.Instance.GetSprite_Char(_char.CharID);
		Text_Level.text = _char.Level.ToString();
	}

	private void OnCharSelected(DataChar character)
	{
		UpdateUI();
	}

	private void OnCharChanged(DataChar character)
	{
		UpdateUI();
	}

	private void OnProductPurchased(DataProduct product)
	{
		// Only the selected character's card redraws on purchase, since that is the character that
		// was bought.
		if (product is DataChar && _char == Shop.SelectedChar)
		{
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		GO_New.SetActive(_char.IsNew);
		GO_Lock.SetActive(!IsOpened);
        GO_Outline.SetActive(IsSelected);
        GO_Tag.SetActive(IsSelected);

        UpdateBackgroundSprites();
        UpdateIconColor();
		UpdateTagSpriteAndText();
        UpdateQuestion();

        // The rate-reward character carries a gift marker while closed; it is created once and
        // destroyed when the character opens.
        if ((_char.ProductState == ProductStates.Closed)&&(_char.CharID == ManagerGame.Instance.RateRewardCharId))
        {
            if (_giftItem == null)
            {
                _giftItem = Instantiate(PanelChars.Instance.prefabGift, this.transform);
            }
        }
        else if (_giftItem != null)
        {
            Destroy(_giftItem);
            _giftItem = null;
        }
    }

	private void UpdateBackgroundSprites()
	{
		string backIcon = "shop_itemchar_backopened";
		string backLevel = "shop_itemchar_levelbackyellow";

        // The rate-reward character keeps the opened-style backgrounds even while locked.
        if (_char.CharID == ManagerGame.Instance.RateRewardCharId)
        {
        }
        else if (!IsOpened && LevelDifference > 0)
		{
			backIcon = "shop_itemchar_backlocked";
			backLevel = "shop_itemchar_levelbackred";
		}

        Image_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backIcon);
        Image_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLevel);
    }

	private void UpdateIconColor()
	{
		Color color = Color.white;

        if (_char.CharID == ManagerGame.Instance.RateRewardCharId)
        {

        }
        else if (!IsOpened)
		{ 
			// Tints by how far above the player the character is, with CharLevelDiff as the limit.
			// With a limit of 3, being 1 to 3 levels above gives a half-transparent icon, 4 or
			// more a black silhouette, and 0 or below stays white.
			if (0 < LevelDifference && LevelDifference <= ManagerGame.Instance.CharLevelDiff)
			{
				color.a = 0.5f;
			}
			else if (ManagerGame.Instance.CharLevelDiff < LevelDifference)
			{
				color = Color.black;
			}
		}

        Image_Icon.color = color;
    }

	private void UpdateTagSpriteAndText()
	{
		string tag = IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked";
		Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(tag);

		Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
	}

	private void UpdateQuestion()
	{
		bool showQuestion = false;

		if (!IsOpened && LevelDifference > ManagerGame.Instance.CharLevelDiff)
		{
			showQuestion = true;
		}

		GO_Question.SetActive(showQuestion);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_char == Shop.SelectedChar)
		{
            return;

        }

        // A closed character beyond the level limit only plays the refusal; otherwise it is
        // selected, and only owned characters become active through SetChar.
        if (LevelDifference > ManagerGame.Instance.CharLevelDiff && _char.ProductState == ProductStates.Closed)
		{
			GetComponent<Animator>().SetTrigger("BlackLocked");
            ManagerSounds.PlayEffect("fx_locked");
            return;
		}
        else
        {
            Shop.SelectChar(_char);
            if (IsOpened)
            {
                Shop.SetChar(_char);
            }
        }
	}

	#region Properties
	private bool IsOpened { get { return (_char.ProductState == ProductStates.Opened); } }
	private bool IsSelected { get { return (_char == Shop.SelectedChar); } }
	/// <summary>
	/// Positive when the character needs a higher level than the player has.
	/// </summary>
	private int LevelDifference { get { return (_char.Level - Shop.Player.Level); } }
	#endregion
}
