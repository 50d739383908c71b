/*
 * One card in the spell list. It binds to the spell at its sibling index and draws the new, lock
 * and selection markers, the level-based background, the icon tint and the tag. A click either
 * selects the spell or plays a locked animation. It redraws whenever the shop selects any spell,
 * but on a spell purchase only if it is the selected spell's card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollItemSpell : ScrollItem, IPointerClickHandler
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

	private DataSpell _spell;


	private void Start()
	{
		Shop.OnSpellSelected += OnSpellSelected;
		Shop.OnProductPurchased += OnProductPurchased;

		Init();
		UpdateUI();
	}

	void OnDestroy()
	{
		Shop.OnSpellSelected -= OnSpellSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	void Init()
	{
		// The sibling index ties card order under the parent to arraySpells order, so reordering
		// the children changes which spell each card shows.
		_spell = ManagerGame.Instance.arraySpells[transform.GetSiblingIndex()];

		name = "GO_" + _spell.Name;
		Image_Icon.sprite = ManagerResources.Instance.GetSprite_Spell(_spell.SpellID);
		Text_Level.text = _spell.Level.ToString();
	}


	void OnSpellSelected(DataSpell spell)
	{
		UpdateUI();
	}

	void OnProductPurchased(DataProduct product)
	{
		// The panels buy Shop.SelectedSpell, so only that card's state can have changed.
		if (product is DataSpell && _spell == Shop.SelectedSpell)
		{
			UpdateUI();
		}
	}

	void UpdateUI()
	{
		GO_New.SetActive(_spell.IsNew);
		GO_Lock.SetActive(!IsOpened);
		GO_Outline.SetActive(IsSelected);
		GO_Tag.SetActive(IsSelected);

		UpdateBackgroundSprites();
		UpdateIconColor();
		UpdateTagSpriteAndText();
	}

	void UpdateBackgroundSprites()
	{
		string backSpriteName = "shop_itemcoins_backopened";
		string backLevelSpriteName = "shop_itemchar_levelbackyellow";

		// The red locked background appears only for unbought spells above the player's level.
		// Unbought spells at or below it keep the opened look.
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
			// Tint by level gap for unbought spells: a gap of 1 or 2 gives half-transparent white,
			// 3 or more gives a black silhouette, and 0 or less stays plain white. For example,
			// spell 7 against player 4 gives 3, which is black.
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
		// The tag is visible only on the selected card, so it reads SELECTED for an owned spell
		// and LOCKED for one not bought.
		string tagSpriteName = IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked";
		Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(tagSpriteName);
		Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_spell == Shop.SelectedSpell)
			return;

		// Unbought spells three or more levels above the player cannot be selected and only
		// animate. Any other card is selected, and an owned one also becomes the active spell.
		if (LevelDifference > 2 && _spell.ProductState == ProductStates.Closed)
		{
			GetComponent<Animator>().SetTrigger("BlackLocked");
			ManagerSounds.PlayEffect("fx_locked");
		}
		else
		{
			Shop.SelectSpell(_spell);
			if (IsOpened)
				Shop.SetSpell(_spell);
		}
	}

	bool IsOpened
	{
		get { return _spell.ProductState == ProductStates.Opened; }
	}

	bool IsSelected
	{
		get { return _spell == Shop.SelectedSpell; }
	}

	int LevelDifference
	{
		get { return _spell.Level - Shop.Player.Level; }
	}

}
