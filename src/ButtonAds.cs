using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The free-chest button. It shows the gift countdown that ManagerAds keeps in AdsText and, once the
/// gift is open, takes it on a tap: the first gift of a day cycle is free, every later one is paid by
/// watching a rewarded video. It sits on the persistent root, so both the menu and the game use it.
/// </summary>
public class ButtonAds : MonoBehaviour
{
	private static ButtonAds _instance = null;
	public static ButtonAds Instance
	{
		get
		{
			return _instance;
		}
	}

	public RectTransform GO_Content;
	public CanvasGroup canvasGroup;
	public Text Text_Time;
	public GameObject GO_Ready;
	public GameObject GO_Video;

	// Height of the button in the menu and in the game, where the banner sits at the bottom.
	public float placeYMenu;
	public float placeYGame;
	public float fadeTime = 0.2f;

	private Coroutine _coroutine;

	private void Awake()
	{
		if (_instance != null && _instance != this)
			return;

		_instance = this;

		// Hidden until a panel activates it.
		GO_Content.gameObject.SetActive(false);
		canvasGroup.alpha = 0f;
		canvasGroup.interactable = false;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Shows the button after delay seconds, fading in when animate is set. A later Activate or
	/// Close replaces a pending one.
	/// </summary>
	public void Activate(float delay, bool animate)
	{
		StopFade();
		_coroutine = StartCoroutine(ActivateCoroutine(delay, animate));
	}

	IEnumerator ActivateCoroutine(float delay, bool animate)
	{
		yield return new WaitForSeconds(delay);

		GO_Content.gameObject.SetActive(true);
		UpdateContent();

		IEnumerator fade = Fade(1f, animate ? fadeTime : 0f);
		while (fade.MoveNext())
			yield return fade.Current;

		canvasGroup.interactable = true;
		_coroutine = null;
	}

	/// <summary>
	/// Hides the button, fading out when animate is set, and cancels a pending Activate.
	/// </summary>
	public void Close(bool animate = false)
	{
		StopFade();
		canvasGroup.interactable = false;

		if (!GO_Content.gameObject.activeSelf)
			return;

		if (animate)
		{
			_coroutine = StartCoroutine(CloseCoroutine());
		}
		else
		{
			canvasGroup.alpha = 0f;
			GO_Content.gameObject.SetActive(false);
		}
	}

	IEnumerator CloseCoroutine()
	{
		IEnumerator fade = Fade(0f, fadeTime);
		while (fade.MoveNext())
			yield return fade.Current;

		GO_Content.gameObject.SetActive(false);
		_coroutine = null;
	}

	/// <summary>
	/// inGame moves the button to its game height, otherwise to its menu height.
	/// </summary>
	public void SetPlaceY(bool inGame)
	{
		GO_Content.anchoredPosition = new Vector2(GO_Content.anchoredPosition.x, inGame ? placeYGame : placeYMenu);
	}

	/// <summary>
	/// Takes the gift when it is open. A free gift is granted at once; a video gift starts the
	/// rewarded video, and ManagerAds grants the chest when it has been watched.
	/// </summary>
	public void Trigger_ButtonClick_ShowVideo()
	{
		if (ManagerAds.giftState != GIFT_STATE.OPENED)
		{
			ManagerSounds.PlayEffect("fx_unavailable");
			return;
		}

		ManagerSounds.PlayEffect("fx_buttonclick");

		if (ManagerAds.giftType == GIFT_TYPE.FREE)
		{
			TakeFreeGift();
		}
		else
		{
			ManagerAds.Instance.ShowVideoAd();
		}
	}

	/// <summary>
	/// Same grant as a watched video, then CreateFirstGift starts the first video countdown.
	/// </summary>
	private void TakeFreeGift()
	{
		ManagerGame.Instance.Player.AddChestForAds(ManagerAds.winChestID);

		if (PanelsManager.Instance != null)
		{
			PanelsManager.Instance.OpenLastChest();
		}
		else
		{
			CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
		}

		ManagerAds.Instance.CreateFirstGift();
	}

	private void StopFade()
	{
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
			_coroutine = null;
		}
	}

	IEnumerator Fade(float alpha, float time)
	{
		float alphaFrom = canvasGroup.alpha;
		float timeValue = 0;

		while (timeValue < time)
		{
			yield return null;

			timeValue += Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(alphaFrom, alpha, timeValue / time);
		}

		canvasGroup.alpha = alpha;
	}

	private void UpdateContent()
	{
		Text_Time.text = ManagerAds.AdsText ?? string.Empty;
		GO_Ready.SetActive(ManagerAds.giftState == GIFT_STATE.OPENED);
		GO_Video.SetActive(ManagerAds.giftType == GIFT_TYPE.VIDEO);
	}

	void Update()
	{
		// AdsText counts down in ManagerAds.Update, so the label follows it every frame.
		if (GO_Content.gameObject.activeSelf)
		{
			UpdateContent();
		}
	}
}
