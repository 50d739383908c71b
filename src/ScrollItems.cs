/*
 * Drives a horizontal shop carousel over one of four ManagerGame lists (characters, wands, spells
 * or chests), chosen by _itemType. On first enable it builds one prefab instance per entry and
 * jumps to the currently equipped entry. While scrolling it tracks the item nearest the centre,
 * updates the pager and plays a tick sound. Update watches single-touch input, and once the finger
 * lifts and the fling slows, a coroutine eases the content onto the nearest item and raises
 * OnItemSnapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItems : MonoBehaviour
{
	public static Action OnDragStarted;
	public static Action OnItemSnapped;

	private enum EItemType
	{
		Char,
		Wand,
		Spell,
		Chest
	}

	[SerializeField] private EItemType _itemType;
	[SerializeField] protected RectTransform _prefabItem;
	[SerializeField] private float _snapSpeed = 2f;
	[SerializeField] private ScrollPager _scrollPager;

	private ScrollRect _scroll;
	protected List<RectTransform> _items = new List<RectTransform>();
	protected List<ScrollItem> _arrayScrollItems = new List<ScrollItem>();
	protected RectTransform _content;
	private float _scrollWidth;
	protected float _itemWidth;
	protected float _padding;
	protected float _spacing;
	private float _prevScrollMagnitude;
	private float _minMagnitudeToActivateSnapping = 1000f;
	protected int _itemsCount;
	private int _itemsCountOnScreen = 3;
	private int _itemIndex;
	private int _lastItemIndex;
	private bool _isDragging;
	private bool _isSnapping;
	private bool _isSnapped;

	private void Awake()
	{
		_scroll = GetComponent<ScrollRect>();
		_scroll.onValueChanged.AddListener(OnScroll);
		_content = _scroll.content;

		_scrollWidth = _scroll.GetComponent<RectTransform>().rect.width;
		_itemWidth = _prefabItem.rect.width;
		// Three items fit on screen with equal gaps at both edges and between items; e.g. a 900
		// wide view with 200 wide items gives (900 - 600) / 4 = 75 for padding and spacing.
		_padding = _spacing = (_scrollWidth - _itemWidth * _itemsCountOnScreen) / (_itemsCountOnScreen + 1);
	}

	private void OnEnable()
	{
		// Items are built only while the count is zero, so later enables reuse them; an empty
		// source list leaves it zero and the build runs again next time.
		if (_itemsCount == 0)
		{
			SetItemsCount();
			CreateItems();
			_scrollPager.Init(_itemsCount);
		}

		int itemIndex = -1;
		if (_itemType == EItemType.Char) itemIndex = ManagerGame.Instance.arrayCharsShop.IndexOf(Shop.Character);
		else if (_itemType == EItemType.Wand) itemIndex = ManagerGame.Instance.arrayWands.IndexOf(Shop.Wand);
		else if (_itemType == EItemType.Spell) itemIndex = ManagerGame.Instance.arraySpells.IndexOf(Shop.Spell);
		else if (_itemType == EItemType.Chest) itemIndex = Shop.SelectedChest == null ? 0 : ManagerGame.Instance.arrayChests.IndexOf(Shop.SelectedChest);

		// IndexOf returns -1 for an entry that is not in the list, and the clamp in
		// SnapToItemInstantly then turns that into index 1.
		SnapToItemInstantly(itemIndex);
		_scrollPager.UpdatePager(itemIndex);
		CheckEnable();
	}

	private void Start()
	{
		_itemIndex = GetNearestToCenterItemIndex();
		_lastItemIndex = _itemIndex;
	}

	private void Update()
	{
		// check dragging
		if (Input.touchCount == 1)
		{
			// start dragging
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				_isDragging = true;
				_isSnapping = false;
				_isSnapped = false;
				StopAllCoroutines();

				if (OnDragStarted != null)
					OnDragStarted();
			}
		}

		// release snapping
		if (Input.touchCount == 1)
			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				_isDragging = false;

		// start snapping if velocity slowing down
		if (!_isDragging && !_isSnapping)
		{
			float scrollMagnitude = _scroll.velocity.magnitude;

			// A snap starts only when the fling is slowing (speed lower than last frame) and
			// already under 1000; otherwise, including every idle frame after a snap,
			// OnItemSnapped is raised.
			if (!_isSnapped && scrollMagnitude < _prevScrollMagnitude && scrollMagnitude < _minMagnitudeToActivateSnapping)
			{
				SnapToNearestItem();
			}
			else
			{
				if (OnItemSnapped != null)
				{
					OnItemSnapped();
				}
			}

			_prevScrollMagnitude = scrollMagnitude;
		}
	}

	public int ItemsCount { get { return _itemsCount; } }
	public int ItemIndex
	{
		get
		{
			int itemIndex = -1;
			if (_itemType == EItemType.Char) itemIndex = ManagerGame.Instance.arrayCharsShop.IndexOf(Shop.Character);
			else if (_itemType == EItemType.Wand) itemIndex = ManagerGame.Instance.arrayWands.IndexOf(Shop.Wand);
			else if (_itemType == EItemType.Spell) itemIndex = ManagerGame.Instance.arraySpells.IndexOf(Shop.Spell);
			else if (_itemType == EItemType.Chest) itemIndex = ManagerGame.Instance.arrayChests.IndexOf(Shop.SelectedChest);

			return itemIndex;
		}
	}

	private void SetItemsCount()
	{
		if (_itemType == EItemType.Char) _itemsCount = ManagerGame.Instance.arrayCharsShop.Count;
		else if (_itemType == EItemType.Wand) _itemsCount = ManagerGame.Instance.arrayWands.Count;
		else if (_itemType == EItemType.Spell) _itemsCount = ManagerGame.Instance.arraySpells.Count;
		else if (_itemType == EItemType.Chest) _itemsCount = ManagerGame.Instance.arrayChests.Count;
	}

	protected virtual void CreateItems()
	{
		for (int i = 0; i < _itemsCount; i++)
		{
			// item transform
			RectTransform item = Instantiate(_prefabItem, _content);
			// Item i is centred at i * (itemWidth + spacing) + itemWidth / 2 + padding; with the
			// numbers above, item 0 sits at 175 and item 1 at 450.
			item.anchoredPosition = new Vector2(i * (_itemWidth + _spacing) + _itemWidth / 2 + _padding, item.anchoredPosition.y);
			_items.Add(item);

			// get item script
			_arrayScrollItems.Add(item.gameObject.GetComponent<ScrollItem>());
		}

		// repair content pivot offset
		_content.sizeDelta = new Vector2(_itemWidth * _itemsCount + _spacing * (_itemsCount - 1) + _padding * 2, _content.sizeDelta.y);
	}

	private void OnScroll(Vector2 pos)
	{
		// snap
		if (_itemIndex != _lastItemIndex) ManagerSounds.PlayEffect("fx_itemscroll");
		_lastItemIndex = _itemIndex;
		_itemIndex = GetNearestToCenterItemIndex();
		_scrollPager.UpdatePager(_itemIndex);

		CheckEnable();
	}

	public void CheckEnable()
	{
		for (int i = 0; i < _arrayScrollItems.Count; i++)
		{
			_arrayScrollItems[i].CheckEnable();
		}
	}

	private void SnapToNearestItem()
	{
		int itemIndex = GetNearestToCenterItemIndex();
		StartCoroutine(SnapToItemCoroutine(itemIndex));
	}

	public void SnapToItem(int itemIndex)
	{
		StopAllCoroutines();
		StartCoroutine(SnapToItemCoroutine(itemIndex));
	}

	public void SnapToItemInstantly(int itemIndex)
	{
		_scroll.velocity = Vector2.zero;
		// The clamp keeps the centred index between 1 and count - 2, so the first and last items
		// are never centred; index 0 or -1 becomes 1.
		itemIndex = Mathf.Clamp(itemIndex, 1, _itemsCount - 2);
		// The offset puts the chosen item's centre at half the view width; for index 1 with the
		// numbers above, 275 + 75 - 450 + 100 = 0, so the content sits at x 0.
		float targetXPosition = itemIndex * (_itemWidth + _spacing) + _padding - _scrollWidth / 2 + _itemWidth / 2;
		_content.anchoredPosition = new Vector2(-targetXPosition, _content.anchoredPosition.y);
	}

	private float GetDistanceFromItemToCenter(RectTransform item)
	{
		return Mathf.Abs(_scroll.transform.InverseTransformPoint(item.position).x);
	}

	public int GetNearestToCenterItemIndex()
	{
		// Starts from item 0 and replaces it only on a strictly smaller distance, so a tie keeps
		// the lower index; the list must hold at least one item.
		float minDistance = GetDistanceFromItemToCenter(_items[0]), currDistance = 0;
		int nearestItemIndex = 0;

		for (int i = 0; i < _itemsCount; i++)
		{
			currDistance = GetDistanceFromItemToCenter(_items[i]);

			if (currDistance < minDistance)
			{
				minDistance = currDistance;
				nearestItemIndex = i;
			}
		}

		return nearestItemIndex;
	}

	private IEnumerator SnapToItemCoroutine(int itemIndex)
	{
		ManagerSounds.PlayEffect("fx_itemscroll");
		itemIndex = Mathf.Clamp(itemIndex, 1, _itemsCount - 2);
		_isSnapping = true;
		_scroll.velocity = Vector2.zero;

		// calculate target position
		float targetXPosition = itemIndex * (_itemWidth + _spacing) + _padding - _scrollWidth / 2 + _itemWidth / 2;

		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime * _snapSpeed;
			Vector2 targetPosition = _content.anchoredPosition;
			// Each frame lerps from the current position with a growing t, so the move eases out
			// and lands on the target once t reaches 1; at speed 2 that takes about half a second.
			targetPosition.x = Mathf.Lerp(targetPosition.x, -targetXPosition, t);
			_content.anchoredPosition = targetPosition;
			yield return null;
		}

		_isSnapped = true;
		_isSnapping = false;

		if (OnItemSnapped != null)
		{
			OnItemSnapped();
		}
	}
}
