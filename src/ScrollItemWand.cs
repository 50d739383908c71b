/*
 * One card in the wand list, drawn by the same rules as the spell card. It binds to its wand in
 * OnEnable the first time rather than in Start. It also counts as opened when it holds the shop's
 * current wand, whatever that wand's product state says. It redraws on any wand selection, and on
 * a wand purchase only if it is the selected wand's card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollItemWand : ScrollItem, IPointerClickHandler
{
	[SerializeField] private GameObject GO_Outline;
	[SerializeField] private GameObject GO_New;
	[SerializeField] private GameObject GO_Lock;
	[SerializeField] private GameObject GO_Tag;
	[SerializeField] private Image Image_CardBackground;
	[SerializeField] private Image Image_LevelBackground;
	[SerializeField] private Image Image_Icon;
	[SerializeField] private Image Image_Tag;
	[SerializeField] private Text Text_Level;
	[SerializeField] private Text Text_Tag;

	private DataWand _wand;


	private void Start()
	{
		Shop.OnWandSelected += OnWandSelected;
		Shop.OnProductPurchased += OnProductPurchased;

		UpdateUI();
	}

	void OnDestroy()
	{
		Shop.OnWandSelected -= OnWandSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	void OnEnable()
	{
		// OnEnable runs before Start and again each time ScrollItem reactivates the card while
		// scrolling. The null check binds the wand only once and ensures it is set before Start's
		// UpdateUI.
		if (_wand == null)
		{
			Init();
		}
		// Redrawn on each enable, so a card that comes back on screen shows the current state.
		UpdateUI();
	}

	void Init()
	{
		// Card order under the parent must match arrayWands order.
		_wand = ManagerGame.Instance.arrayWands[transform.GetSiblingIndex()];

		name = "GO_" + _wand.Name;
		Image_Icon.sprite = ManagerResources.Instance.GetSprite_Wand(_wand.WandID);
		Text_Level.text = _wand.Level.ToString();
	}


	void OnWandSelected(DataWand wand)
	{
		UpdateUI();
	}

	void OnProductPurchased(DataProduct product)
	{
		if (product is DataWand && _wand == Shop.SelectedWand)
		{
			UpdateUI();
		}
	}

	void UpdateUI()
	{
		GO_New.SetActive(_wand.IsNew);
		GO_Lock.SetActive(!IsOpened);
		GO_Outline.SetActive(IsSelected);
		GO_Tag.SetActive(IsSelected);

		UpdateBackgroundSprites();
		UpdateIconColor();
		UpdateTagSpriteAndText();
	}

	void UpdateBackgroundSprites()
	{
		string backSpriteName = "shop_itemwand_backopened";
		string backLevelSpriteName = "shop_itemchar_levelbackyellow";

		// For example, an unbought wand at level 5 against player 3 gets the red background.
		if (!IsOpened && LevelDifference > 0)
		{
			backSpriteName = "shop_itemchar_backlocked";
			backLevelSpriteName = "shop_itemchar_levelbackred";
		}

		Image_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backSpriteName);
		Image_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLevelSpriteName);
	}

	void UpdateIconColor()
	{
		Color color = Color.white;

		if (!IsOpened)
		{
			// A gap of 1 or 2 gives half alpha, and 3 or more gives black. The shop's current wand
			// always counts as opened, so it stays white.
			if (LevelDifference > 0 && LevelDifference <= 2)
			{
				color.a = 0.5f;
			}
			else if (LevelDifference > 2)
			{
				color = Color.black;
			}
		}

		Image_Icon.color = color;
	}

	void UpdateTagSpriteAndText()
	{
		string tagSpriteName = IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked";
		Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(tagSpriteName);
		Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_wand == Shop.SelectedWand)
			return;


		// This check reads ProductState directly, not IsOpened. IsOpened still decides below
		// whether SetWand is also called.
		if (LevelDifference > 2 && _wand.ProductState == ProductStates.Closed)
		{
			GetComponent<Animator>().SetTrigger("BlackLocked");
			ManagerSounds.PlayEffect("fx_locked");
		}
		else
		{
			Shop.SelectWand(_wand);
			if (IsOpened)
				Shop.SetWand(_wand);
		}
	}

	bool IsOpened
	{
		// Treating the current wand as opened gives it owned visuals and lets a click on it call
		// SetWand.
		get { return _wand.ProductState == ProductStates.Opened || _wand.WandID == Shop.Wand.WandID; }
	}

	bool IsSelected
	{
		get { return _wand == Shop.SelectedWand; }
	}

	int LevelDifference
	{
		get { return _wand.Level - Shop.Player.Level; }
	}

}
