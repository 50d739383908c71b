/*
 * Shows and hides a popup by scaling GO_Inner and fading a black Image_Background up to
 * backOpacity, either at once or with a 0.1 second iTween. popUpState tracks the phase: PASSIVE
 * after ViewDisable, IN_PROCESS while a tween runs, and ACTIVE once fully shown. Buttons from
 * ViewBase become interactable only when the popup reaches ACTIVE, and they are switched off as
 * soon as hiding begins.
 */
using UnityEngine;
using UnityEngine.UI;

#region Class: PopUpBase
public class PopUpBase : ViewBase
{
	public POPUP_STATE popUpState;

	public GameObject GO_Inner;
	public Image Image_Background;
	public float backOpacity = 0.6f;

	/// <summary>
	/// Awake runs Init, which hides the content, so every popup starts PASSIVE with zero scale and
	/// a clear background.
	/// </summary>
	void Awake()
	{
		Init();
	}

	protected override void Init()
	{
		ViewDisable();
	}
	
	#region Activating/Hiding
	public virtual void Activate(bool animation = false)
	{
		// Only ACTIVE blocks this; a running opening or hiding tween is stopped and the popup opens
		// again.
		if (popUpState == POPUP_STATE.ACTIVE) return;

		// Stopping tweens on this object first keeps a running hide tween from finishing later and
		// calling ViewDisable on the reopened popup.
		iTween.Stop(gameObject);
		ViewEnable();


		if (animation)
		{
			popUpState = POPUP_STATE.IN_PROCESS;

			Image_Background.color = new Color(0, 0, 0, 0);
			GO_Inner.transform.localScale = new Vector3(0, 0, 0);

			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.1f, "onupdate", (System.Action<object>)((newValue) =>
			{
				float scale = (float)newValue;

				// One tween value drives both the alpha and the scale; with backOpacity 0.6, a
				// value of 0.5 gives alpha 0.3 at half size.
				Image_Background.color = new Color(0, 0, 0, backOpacity * scale);
				GO_Inner.transform.localScale = new Vector3(scale, scale, scale);
			}), "onComplete", (System.Action)(() =>
			{
				EnableButtons(true);
				popUpState = POPUP_STATE.ACTIVE;
			})));
		}
		else
		{
			Image_Background.color = new Color(0, 0, 0, backOpacity);
			GO_Inner.transform.localScale = new Vector3(1, 1, 1);

			EnableButtons(true);
			popUpState = POPUP_STATE.ACTIVE;
		}
	}
	public virtual void Hide(bool animation = false)
	{
		if (popUpState == POPUP_STATE.PASSIVE) return;

		EnableButtons(false);

		if (animation)
		{
			// Activate may open it again while it shrinks.
			popUpState = POPUP_STATE.IN_PROCESS;
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.1f, "onupdate", (System.Action<object>)((newValue) =>
			{
				float scale = (float)newValue;

				Image_Background.color = new Color(0, 0, 0, backOpacity * scale);
				GO_Inner.transform.localScale = new Vector3(scale, scale, scale);
			}), "onComplete", (System.Action)(() =>
			{
				EnableButtons(false);
				ViewDisable();
			})));
		}
		else
		{
			EnableButtons(false);
			ViewDisable();
		}
	}
	#endregion

	public void Trigger_ButtonClose(bool animation)
	{
		Hide(animation);
	}

	public override void ViewEnable()
	{
		base.ViewEnable();
	}
	public override void ViewDisable()
	{
		base.ViewDisable();

		popUpState = POPUP_STATE.PASSIVE;
		Image_Background.color = new Color(0, 0, 0, 0);
		GO_Inner.transform.localScale = new Vector3(0, 0, 0);
	}
}
#endregion
