/*
 * Shows locations as a horizontal carousel over a ScrollRect. On first enable it creates one item
 * per ManagerGame location, then jumps to Shop.Location. Each scroll change scales and fades the
 * items by their distance from the center and selects the nearest location in Shop. When not
 * dragging and the scroll slows below a threshold, Update snaps by coroutine to the selected item,
 * then raises OnItemSnapped and records LastSnappedLocation. BeginDrag and EngDrag must be wired
 * to the drag events, because the dragging flag gates snapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollLocations : MonoBehaviour
{
	[SerializeField] private RectTransform _prefabItem;
	[SerializeField] private float _spacing;
	[SerializeField] private float _snapSpeed = 2f;

	public static System.Action OnScrollStarted;
	public static System.Action<Vector2> OnScrollValueChanged;
	public static System.Action OnItemSnapped;

	private ScrollRect _scroll;
	private RectTransform _content;

	private List<RectTransform> _items = new List<RectTransform>();

	private int _itemsCount;
	private int _selectedItemIndex;
	private float _scrollWidth;
	private float _itemWidth;
	private float _occlusionDistance;

	private float _prevScrollMagnitude;
	private float minItemScale = 0.7f;
	private float maxItemScale = 1f;
	/// <summary>
	/// Speed below which a scroll that is slowing down may start snapping.
	/// </summary>
	private float _minMagnitudeToActivateSnapping = 1000f;

	private bool _isSnapping;
	private bool _isDragging;

	/// <summary>
	/// Static, so other components can read it: 0.3 while free scrolling runs above 800
	/// horizontally, and 1 otherwise.
	/// </summary>
	public static float SoundMult;

	private Vector2 _scrollStartPointerPos;
	private Vector2 _pointerPos;

	
	private void Awake()
	{
		SoundMult = 1;
		_scroll = GetComponent<ScrollRect>();
		_scroll.onValueChanged.AddListener(OnScroll);
		_content = _scroll.content;
		// Overrides any value set in the inspector.
		_spacing = 20;

	}

	private void Start()
	{
		SnapToItemInstantly(ManagerGame.Instance.arrayLocations.IndexOf(Shop.SelectedLocation));
		_selectedItemIndex = ManagerGame.Instance.arrayLocations.IndexOf(Shop.SelectedLocation);
		Shop.LastSnappedLocation = Shop.SelectedLocation;
	}

	private void OnEnable()
	{
		// Items are built only once; a zero count marks the first enable. _itemWidth is half the
		// prefab width, so the step between items is that half plus spacing: a 400-wide prefab
		// with spacing 20 gives 220.
		if(_itemsCount == 0)
        {
			_scrollWidth = _scroll.GetComponent<RectTransform>().rect.width;
			_itemWidth = _prefabItem.rect.width * 0.5f;
			_occlusionDistance = _scrollWidth / 2f + _itemWidth;

			_itemsCount = ManagerGame.Instance.arrayLocations.Count;

			CreateItems();
        }

		DataLocation loc = Shop.Location;
		// Plays the locked sound when the current Shop.Location is closed as the carousel opens.
		if(loc.ProductState == ProductStates.Closed)
        {
			ManagerSounds.PlayEffect("fx_locked");
		}

		SnapToItemInstantly(ManagerGame.Instance.arrayLocations.IndexOf(Shop.Location));

		ApplyScaleAlphaOcclusionToItems();

		for(int i = 0; i < _items.Count; i++)
        {
			_items[i].gameObject.GetComponent<ScrollItemLocation>().CheckEnable();
		}
	}
    private void OnDisable()
    {
		DisableSounds();
	}

    private void Update()
	{
		float scrollMagnitude = _scroll.velocity.magnitude;

		// Workaround for not to snap to items on very slow dragging
		if (!_isDragging && !_isSnapping &&
			scrollMagnitude < _prevScrollMagnitude && scrollMagnitude < _minMagnitudeToActivateSnapping)
		{
			SnapToNearestItem();
		}

		_prevScrollMagnitude = scrollMagnitude;

		if(Mathf.Abs(_scroll.velocity.x) > 800 && !_isDragging)
        {
			SoundMult = 0.3f;
        }
        else
        {
			SoundMult = 1;

		}
	}

		

	private void CreateItems()
	{
		List<DataLocation> arrayLocations = ManagerGame.Instance.arrayLocations;

		for (int i = 0; i < _itemsCount; i++) {
			RectTransform item = Instantiate(_prefabItem, _content);

			item.gameObject.GetComponent<ScrollItemLocation>().SetData(arrayLocations[i]);

			// x is i times the step plus half the viewport width: with a step of 220 and a
			// viewport 1080 wide, item 2 sits at 980.
			item.anchoredPosition = new Vector2(
				i * (_itemWidth + _spacing) + _scrollWidth / 2f, // x
				item.anchoredPosition.y);                               // y
			_items.Add(item);
		}

		// Update content rect size
		_content.sizeDelta = new Vector2((_itemWidth + _spacing) * (arrayLocations.Count - 1), _content.sizeDelta.y);
	}

	/// <summary>
	/// The pointer is updated only with exactly one touch, and OnScrollValueChanged gets its offset
	/// from the point where the drag started.
	/// </summary>
	public void OnScroll(Vector2 pos)
	{
		ApplyScaleAlphaOcclusionToItems();
		SelectAndSetNearestToCenterLocation();

		if (Input.touchCount == 1)
		{
			_pointerPos = Input.GetTouch(0).position;
		}

		Vector2 distance = _pointerPos - _scrollStartPointerPos;
		if(OnScrollValueChanged != null)
        {
			OnScrollValueChanged(distance);
        }
	}
	/// <summary>
	/// For each item, t = 1 - |x| / viewport width: 1 at the center and 0.5 at half a width away.
	/// </summary>
	private void ApplyScaleAlphaOcclusionToItems()
	{
		for (int i = 0; i < _itemsCount; i++)
		{
			float distanceToCenter = Mathf.Abs(_scroll.transform.InverseTransformPoint(_items[i].position).x);

			float normalizedDistanceToCenter = distanceToCenter / _scrollWidth;
			float inversedNormalizedDistanceToCenter = 1f - normalizedDistanceToCenter;

			ApplyScale(_items[i], inversedNormalizedDistanceToCenter);
			ApplyAlpha(_items[i], inversedNormalizedDistanceToCenter);
		}
	}

	/// <summary>
	/// Shop.SelectLocation always follows the centered item, but SetLocation is called only for
	/// opened locations, so Shop.Location stays on the last open one while closed ones are browsed.
	/// </summary>
	private void SelectAndSetNearestToCenterLocation()
	{
		_selectedItemIndex = GetNearestToCenterItemIndex();
		ScrollItemLocation itemScript = _items[_selectedItemIndex].GetComponent<ScrollItemLocation>();

		//Check if null
		if(itemScript != null && itemScript.Location != null)
        {
			Shop.SelectLocation(itemScript.Location);

			if(itemScript.Location.ProductState == ProductStates.Opened)
            {
				Shop.SetLocation(itemScript.Location);
			}
        }
	}
	private void ApplyScale(RectTransform item, float inversedNormalizedDistanceToCenter)
	{
		// With maxItemScale at 1, the scale is t clamped to [0.7, 1]: t = 0.8 gives 0.8, and t =
		// 0.5 gives 0.7.
		float scaleFactor = inversedNormalizedDistanceToCenter + maxItemScale - 1f;
		scaleFactor = Mathf.Clamp(scaleFactor, minItemScale, maxItemScale);
		item.localScale = Vector3.one * scaleFactor;
	}

	private void ApplyAlpha(RectTransform item, float inversedNormalizedDistanceToCenter)
	{
		// Alpha is -0.75 + 1.75t, with t clamped by Lerp. It reaches 0 at t ≈ 0.43, that is, about
		// 57% of the viewport width from the center.
		float alpha = Mathf.Lerp(-0.75f, 1f, inversedNormalizedDistanceToCenter);
		item.GetComponent<CanvasGroup>().alpha = alpha;
	}

	/// <summary>
	/// Deactivates an item whose x relative to the scroll lies outside ±_occlusionDistance, which
	/// is half the viewport plus half the item width.
	/// </summary>
	private void ApplyOcclusion(RectTransform item)
	{
		if (_scroll.transform.InverseTransformPoint(item.position).x < -_occlusionDistance ||
			_scroll.transform.InverseTransformPoint(item.position).x > _occlusionDistance)
		{
			item.gameObject.SetActive(false);
		}
		else
		{
			item.gameObject.SetActive(true);
		}
	}

	private float GetDistanceFromItemToCenter(RectTransform item)
	{
		return Mathf.Abs(_scroll.transform.InverseTransformPoint(item.position).x);
	}
	/// <summary>
	/// Starts from item 0's distance and replaces it only on a strictly smaller one, so ties keep
	/// the lower index.
	/// </summary>
	private int GetNearestToCenterItemIndex()
	{
		float minDistanceToCenter = GetDistanceFromItemToCenter(_items[0]);
		float currentDistanceToCenter = 0f;
		int nearestItemIndex = 0;

		for (int i = 0; i < _itemsCount; i++)
		{
			currentDistanceToCenter = GetDistanceFromItemToCenter(_items[i]);

			if (currentDistanceToCenter < minDistanceToCenter)
			{
				minDistanceToCenter = currentDistanceToCenter;
				nearestItemIndex = i;
			}
		}

		return nearestItemIndex;
	}

	public void SnapToNearestItem()
	{
		SnapToItem(_selectedItemIndex);
	}

	/// <summary>
	/// Stops any running snap first. The locked sound and OnSnapStarted use the current selection,
	/// not itemIndex.
	/// </summary>
	public void SnapToItem(int itemIndex)
	{
		StopAllCoroutines();
		StartCoroutine(SnapToItemCoroutine(itemIndex));

		if(Shop.SelectedLocation.ProductState == ProductStates.Closed)
        {
			ManagerSounds.PlayEffect("fx_locked");
		}

		_items[_selectedItemIndex].GetComponent<ScrollItemLocation>().OnSnapStarted();
	}

	public void SnapToItemInstantly(int itemIndex)
	{
		_scroll.StopMovement();

		// Content x is minus the index times the step: index 3 with a step of 220 gives -660.
		float targetXPosition = itemIndex * (_itemWidth + _spacing);

		// Set content position without animation
		_content.anchoredPosition = new Vector2(
			-targetXPosition,
			_content.anchoredPosition.y);

		_selectedItemIndex = itemIndex;
	}

	private IEnumerator SnapToItemCoroutine(int itemIndex)
	{
		_isSnapping = true;
		_scroll.StopMovement();

		float targetXPosition = itemIndex * (_itemWidth + _spacing);
		float t = 0f;

		// t grows by deltaTime × _snapSpeed, and each frame the position is lerped toward the
		// target by t, so the motion eases out. It lands exactly on the target once t reaches 1,
		// after about 0.5 s at speed 2.
		while (t < 1f)
		{
			t += Time.deltaTime * _snapSpeed;
			Vector2 targetPosition = _content.anchoredPosition;

			targetPosition.x = Mathf.Lerp(targetPosition.x, -targetXPosition, t);
			_content.anchoredPosition = targetPosition;

			yield return null;
		}

		_isSnapping = false;

		_items[_selectedItemIndex].GetComponent<ScrollItemLocation>().OnSnapFinished();

		if(OnItemSnapped != null)
        {
			OnItemSnapped();
        }

		Shop.LastSnappedLocation = Shop.SelectedLocation;

	}
	public void DisableSounds()
    {
        for (int i = 0; i < _itemsCount; i++)
        {
			_items[i].GetComponent<ScrollItemLocation>().StopSound();
		}
    }
	/// <summary>
	/// Cancels any snap coroutine so the drag is not fought, and records the touch where the drag
	/// starts.
	/// </summary>
	public void BeginDrag()
	{
		_isDragging = true;
		_isSnapping = false;

		StopAllCoroutines();

		if (OnScrollStarted != null)
		{
			OnScrollStarted();
		}

		if (Input.touchCount == 1)
		{
			_scrollStartPointerPos = Input.GetTouch(0).position;
		}
	}

	/// <summary>
	/// Only clears the flag; the snap then waits for Update to see the speed falling.
	/// </summary>
	public void EngDrag()
	{
		_isDragging = false;
	}

	/// <summary>
	/// Searches toward the start for the nearest location whose live task is IDLE or ACTIVE, and
	/// returns -1 when the selection is already first or nothing matches.
	/// </summary>
	private int GetPrevLocationIndexWithTasks()
	{
		if (_selectedItemIndex == 0)
		{
			return -1;
		}

		DataTaskLive task = null;
		for (int i = _selectedItemIndex - 1; i >= 0; i--)
		{
			task = ManagerGame.Instance.arrayLocations[i].DataLiveTask;

			if (task.State == TaskState.IDLE || task.State == TaskState.ACTIVE)
			{
				return i;
			}
		}

		return -1;
	}

	private int GetNextLocationIndexWithTasks()
	{
		int count = ManagerGame.Instance.arrayLocations.Count;

		if (_selectedItemIndex == count - 1)
		{
			return -1;
		}

		DataTaskLive task = null;
		for (int i = _selectedItemIndex + 1; i < count; i++)
		{
			task = ManagerGame.Instance.arrayLocations[i].DataLiveTask;

			if (task.State == TaskState.IDLE || task.State == TaskState.ACTIVE)
			{
				return i;
			}
		}

		return -1;
	}

	public bool HasPrevLocationsActiveTasks()
	{
		return GetPrevLocationIndexWithTasks() != -1;
	}

	public bool HasNextLocationsActiveTasks()
	{
		return GetNextLocationIndexWithTasks() != -1;
	}

	/// <summary>
	/// Passes the search result straight to SnapToItem, so it expects HasPrevLocationsActiveTasks
	/// to be true.
	/// </summary>
	public void SnapToPrevLocationWithTasks()
	{
		SnapToItem(GetPrevLocationIndexWithTasks());

		if (OnScrollStarted != null)
		{
			OnScrollStarted();
		}
	}

	/// <summary>
	/// Expects HasNextLocationsActiveTasks to be true, since the index is not checked before
	/// snapping.
	/// </summary>
	public void SnapToNextLocationWithTasks()
	{
		SnapToItem(GetNextLocationIndexWithTasks());

		if (OnScrollStarted != null)
		{
			OnScrollStarted();
		}
	}
}
