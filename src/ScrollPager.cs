using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScrollPager : MonoBehaviour
{
    /// <summary>
    /// Chooses both the Shop selection index this pager reads and the ManagerGame product list it
    /// copies.
    /// </summary>
    [SerializeField] private EItemType _itemType;
    [SerializeField] private GameObject _prefabDot;

    [SerializeField] private RectTransform RectTransform_Selection;
    [SerializeField] private Color SelectedColor;
    [SerializeField] private Color UnlockedColor;
    [SerializeField] private Color UnlockableColor;
    [SerializeField] private Color LockedColor;


    /// <summary>
    /// One image per dot, indexed the same way as _products and filled by CreateDots.
    /// </summary>
    private Image[] _foregroundDotImages;
    private DataProduct[] _products;
    private int _dotsCount;

    private float _dotWidth;
    private float _spacing;


    void OnDestroy () 
    {
        // Unsubscribes from the static Shop event so a destroyed pager no longer receives product
        // selections.
        Shop.OnProductSelected -= OnProductSelected;
    }

    /// <summary>
    /// Init must run before UpdatePager, because it caches the dot width and layout spacing that
    /// UpdateSelection uses for positioning, copies the product list and creates the dot images.
    /// </summary>
    public void Init(int dotsCount)
    {
        Shop.OnProductSelected += OnProductSelected;

        _dotsCount = dotsCount;
        _dotWidth = _prefabDot.GetComponent<RectTransform>().sizeDelta.x;
        _spacing = GetComponent<HorizontalLayoutGroup>().spacing;

        SetProducts();

        CreateDots(dotsCount);
    }


    /// <summary>
    /// For any type outside the four cases it gives -1, so no dot is coloured as selected.
    /// </summary>
    private int SelectedProductIndex
    {
        get
        {
            switch (_itemType)
            {
                case EItemType.Char:
                    return Shop.SelectedCharIndex;

                case EItemType.Wand:
                    return Shop.SelectedWandIndex;

                case EItemType.Spell:
                    return Shop.SelectedSpellIndex;

                case EItemType.Chest:
                    return Shop.SelectedChestIndex;

                default:
                    break;
            }

            return -1;
        }
    }

    public void UpdatePager (int selectedIndex)
    {
        UpdateSelection(selectedIndex);
        UpdateDotColors();
    }

    /// <summary>
    /// The product argument is ignored; every dot is recoloured from the Shop's current selection
    /// index.
    /// </summary>
    private void OnProductSelected(DataProduct product)
    {
        UpdateDotColors();
    }

    void CreateDots (int count)
    {
        _foregroundDotImages = new Image[count];

        for (int i = 0; i < count; i++)
        {
            _foregroundDotImages[i] = Instantiate<GameObject>(_prefabDot, transform).GetComponentInChildren<Image>();
        }
    }

    /// <summary>
    /// The marker is skipped when no selection RectTransform is assigned.
    /// </summary>
    void UpdateSelection (int selectedIndex)
    {
        if (RectTransform_Selection != null)
        {
            // The clamp keeps the marker off the first and last dots, so with 5 dots index 0
            // becomes 1 and index 4 becomes 3.
            selectedIndex = Mathf.Clamp (selectedIndex, 1, _dotsCount-2);

            // Centres the marker on a dot, so with width 20, spacing 10 and index 2 the x position
            // is 2*30+10 = 70.
            RectTransform_Selection.anchoredPosition = new Vector2(
                (selectedIndex * (_dotWidth + _spacing) + _dotWidth / 2f),
                RectTransform_Selection.anchoredPosition.y
                );
        }
    }


    /// <summary>
    /// Colour precedence is selected, then opened, then locked when a closed product is more than 2
    /// levels above the player, otherwise unlockable.
    /// </summary>
    void UpdateDotColors ()
    {
        for (int i = 0; i < _dotsCount; i++)
        {
            // Chests ignore product state and level, so they are only ever selected or unlockable.
            if (_itemType == EItemType.Chest)
            {
                if (i == SelectedProductIndex)
                    _foregroundDotImages[i].color = SelectedColor;
                else
                    _foregroundDotImages[i].color = UnlockableColor;

                continue;
            }

            if (i == SelectedProductIndex)
                _foregroundDotImages[i].color = SelectedColor;

            else if (_products[i].ProductState == ProductStates.Opened)
                _foregroundDotImages[i].color = UnlockedColor;

            else if (_products[i].ProductState == ProductStates.Closed && _products[i].Level - ManagerGame.Instance.Player.Level > 2)
                _foregroundDotImages[i].color = LockedColor;

            else
                _foregroundDotImages[i].color = UnlockableColor;
        }
    }

    void SetProducts ()
    {
        switch (_itemType)
        {
            case EItemType.Char:
                // ToArray takes a snapshot at Init, so later changes to the manager's list are not
                // seen by this pager.
                _products =  ManagerGame.Instance.arrayCharsShop.ToArray ();
                break;

            case EItemType.Wand:
                _products =  ManagerGame.Instance.arrayWands.ToArray ();
                break;

            case EItemType.Spell:
                _products =  ManagerGame.Instance.arraySpells.ToArray ();
                break;

            case EItemType.Chest:
                _products =  ManagerGame.Instance.arrayChests.ToArray ();
                break;
        }

    }




    private enum EItemType
    {
        Char,
        Wand,
        Spell,
        Chest
    }
}
