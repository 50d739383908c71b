using System.Collections;
using UnityEngine;

/// <summary>
/// The two doors that close over the menu while it switches panels. The doors take ClosingTime to
/// close; callers switch the panel after waiting ClosingTime, and CloseOpen holds the doors shut a
/// little longer (ClosedTime) before opening them, so the switch is never seen.
/// </summary>
public class PanelDoorMenu : MonoBehaviour
{
	private static PanelDoorMenu _instance = null;
	public static PanelDoorMenu Instance
	{
		get
		{
			return _instance;
		}
	}

	public float ClosingTime = 0.3f;
	public float OpeningTime = 0.3f;
	public float ClosedTime = 0.1f;

	public GameObject GO_Doors;
	public RectTransform Door_Left;
	public RectTransform Door_Right;
	// How far each door sits from the centre when open.
	public float doorOpenedX = 800f;

	// Sorting orders: on top of every menu layer (CanvasLayer goes up to 50), or above the flat
	// panels only.
	public Canvas canvas;
	public int layerOnTop = 60;
	public int layerDefault = 5;

	// 0 is open, 1 is closed.
	private float _closeValue;
	private Coroutine _coroutine;

	private void Awake()
	{
		if (_instance != null && _instance != this)
			return;

		_instance = this;

		// The menu starts with the doors open and hidden, so they never block input.
		SetDoors(0f);
		GO_Doors.SetActive(false);
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Closes the doors at the given sorting order and leaves them closed until Open.
	/// </summary>
	public void Close(bool animate, int layer)
	{
		canvas.sortingOrder = layer;

		StartDoors(Move(1f, animate ? ClosingTime : 0f, false));
	}

	/// <summary>
	/// Opens the doors; hide switches the door panel off once they are open.
	/// </summary>
	public void Open(bool animate, bool onTop, bool hide)
	{
		canvas.sortingOrder = onTop ? layerOnTop : layerDefault;

		StartDoors(Move(0f, animate ? OpeningTime : 0f, hide));
	}

	/// <summary>
	/// Closes the doors, holds them shut and opens them again. onTop draws them over the model
	/// layers, which the hero panel needs.
	/// </summary>
	public void CloseOpen(bool onTop)
	{
		canvas.sortingOrder = onTop ? layerOnTop : layerDefault;

		StartDoors(CloseOpenCoroutine());
	}

	IEnumerator CloseOpenCoroutine()
	{
		IEnumerator close = Move(1f, ClosingTime, false);
		while (close.MoveNext())
			yield return close.Current;

		yield return new WaitForSeconds(ClosedTime);

		IEnumerator open = Move(0f, OpeningTime, true);
		while (open.MoveNext())
			yield return open.Current;
	}

	private void StartDoors(IEnumerator routine)
	{
		// A newer call takes over the doors from wherever they are.
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
		}

		GO_Doors.SetActive(true);
		_coroutine = StartCoroutine(routine);
	}

	/// <summary>
	/// Moves the doors to closeValue over time seconds. The full time is always taken, even from a
	/// door already there, so callers can count on ClosingTime.
	/// </summary>
	IEnumerator Move(float closeValue, float time, bool hide)
	{
		float closeFrom = _closeValue;
		float timeValue = 0;

		while (timeValue < time)
		{
			yield return null;

			timeValue += Time.deltaTime;
			SetDoors(Mathf.Lerp(closeFrom, closeValue, timeValue / time));
		}

		SetDoors(closeValue);

		if (hide)
		{
			GO_Doors.SetActive(false);
		}
	}

	private void SetDoors(float closeValue)
	{
		_closeValue = closeValue;

		float x = doorOpenedX * (1f - closeValue);
		Door_Left.anchoredPosition = new Vector2(-x, Door_Left.anchoredPosition.y);
		Door_Right.anchoredPosition = new Vector2(x, Door_Right.anchoredPosition.y);
	}
}
