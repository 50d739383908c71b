using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The doors that cover the switch between the menu and the game. They close, the other scene is
/// loaded behind them, and they open again: the game opens them itself from SceneGame.Start, the
/// menu does not, so they open on their own one frame after the load. It sits on the persistent
/// root, so it outlives the scene it loads.
/// </summary>
public class PanelDoorGlobal : MonoBehaviour
{
	private static PanelDoorGlobal _instance = null;
	public static PanelDoorGlobal Instance
	{
		get
		{
			return _instance;
		}
	}

	public float ClosingTime = 0.3f;
	public float OpeningTime = 0.3f;

	public GameObject GO_Doors;
	public RectTransform Door_Left;
	public RectTransform Door_Right;
	public float doorOpenedX = 800f;

	// 0 is open, 1 is closed.
	private float _closeValue;
	private DoorState _doorState;
	private bool _loading;
	private Coroutine _coroutineDoors;

	private void Awake()
	{
		if (_instance != null && _instance != this)
			return;

		_instance = this;

		SetDoors(0f);
		GO_Doors.SetActive(false);
		_doorState = DoorState.OPENED;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void CloseDoorsLoadGame()
	{
		LoadScene("Game", AppScene.GAME);
	}

	public void CloseDoorsLoadMenu()
	{
		// The menu's PanelsManager sets its own panel once it starts.
		LoadScene("MainMenu", AppScene.NONE);
	}

	/// <summary>
	/// Opens the doors; hide switches the door panel off once they are open.
	/// </summary>
	public void Open(bool animate, bool hide)
	{
		StartDoors(Move(0f, animate ? OpeningTime : 0f, hide));
	}

	private void LoadScene(string sceneName, AppScene sceneID)
	{
		// A second tap while the doors are closing is ignored.
		if (_loading)
			return;

		_loading = true;
		StartCoroutine(LoadSceneCoroutine(sceneName, sceneID));
	}

	IEnumerator LoadSceneCoroutine(string sceneName, AppScene sceneID)
	{
		StartDoors(Move(1f, ClosingTime, false));
		yield return new WaitForSeconds(ClosingTime);

		// Recorded before the load, so the chest and analytics code of the new scene know where
		// they run.
		ManagerApp.currentSceneID = sceneID;

		AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
		while (!async.isDone)
		{
			yield return null;
		}

		_loading = false;

		// One frame for the new scene's Start, which may open the doors itself.
		yield return null;

		if (_doorState == DoorState.CLOSED)
		{
			Open(true, true);
		}
	}

	private void StartDoors(IEnumerator routine)
	{
		if (_coroutineDoors != null)
		{
			StopCoroutine(_coroutineDoors);
		}

		GO_Doors.SetActive(true);
		_coroutineDoors = StartCoroutine(routine);
	}

	IEnumerator Move(float closeValue, float time, bool hide)
	{
		float closeFrom = _closeValue;
		float timeValue = 0;

		_doorState = DoorState.ACTION;

		while (timeValue < time)
		{
			yield return null;

			timeValue += Time.deltaTime;
			SetDoors(Mathf.Lerp(closeFrom, closeValue, timeValue / time));
		}

		SetDoors(closeValue);
		_doorState = (closeValue < 1f) ? DoorState.OPENED : DoorState.CLOSED;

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
