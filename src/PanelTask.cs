/*
 * Task progress panel for the finish screen. SetData stores the live task, and UpdateContent shows
 * the enemy icon, the count and an in-progress or done look, or hides the panel for the NONE and
 * PASSIVE states. Animate plays numbered iTween sequences on GO_Content, some of which chain into
 * looping ones. Hide, JustHide and Show cancel them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTask : MonoBehaviour {

	public Image Image_Enemy;
	public Text Text_ReviveCoins;
	public GameObject GO_BackInProcess;
	public GameObject GO_BackInDone;
	public RectTransform GO_Content;
	public GameObject GO_Mark;
	public GameObject GO_Mark_Check;

	public bool active;

	public CanvasGroup canvasGroup;
	public Image GO_BackInDone_Glow;

	public DataTaskLive dataLiveTask;

	/// <summary>
	/// Every tween targets GO_Content's object, so the Stop here and the one in Show cancel the
	/// previous sequence, including endless pingPong loops. Numbers other than 1 to 6 only show the
	/// panel and set active.
	/// </summary>
	public void Animate(int anim){
		iTween.Stop(GO_Content.gameObject);
		Show();
		active = true;
		if (anim == 1) {
			GO_Content.anchoredPosition = new Vector3 (0f, 110f, 0f);
			GO_Mark.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			canvasGroup.alpha = 1.0f;
			GO_BackInDone_Glow.gameObject.SetActive (false);
			// v runs from 1 to 0 over 0.1 s, so y = -108 + 110*v slides from 2 down to -108. After
			// a 1 s delay the alpha fades to 0 and the panel hides.
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 1f, "to", 0.0f, "time", 0.1f, "easetype", iTween.EaseType.easeInBounce, "onupdate", (System.Action<float>)((float newValue) => {
				float newYPos = -108f+(110f*newValue);
				GO_Content.anchoredPosition = new Vector3(0f,newYPos,0f);
			}), "onComplete", (System.Action)(() => {
				iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 1f, "to", 0.0f, "time", 0.1f, "delay", 1f,"easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) => {
					canvasGroup.alpha = newValue;
				}), "onComplete", (System.Action)(() => {
					Hide();
				})));
			})));
		}
		// Sequence 2 fades in from alpha 0 at the rest position, then chains into 3.
		if (anim == 2) {
			GO_Content.anchoredPosition = new Vector3 (0f, -108f, 0f);
			GO_Mark.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			canvasGroup.alpha = 0f;
			GO_BackInDone_Glow.gameObject.SetActive (false);
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) => {
				canvasGroup.alpha = newValue;
			}), "onComplete", (System.Action)(() => {
				Animate(3);
			})));
		}

		if (anim == 3) {
			GO_Mark.transform.eulerAngles = new Vector3 (0f, 0f, -10f);
			// The angle is -10 + 20*v, so the mark rocks between -10 and 10 degrees every 0.4 s
			// until something stops it.
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.4f, "easetype", iTween.EaseType.linear, "loopType", "pingPong", "onupdate", (System.Action<float>)((float newValue) => {
				GO_Mark.transform.eulerAngles = new Vector3(0f,0f,-10+ (20*newValue));
			}), "onComplete", (System.Action)(() => {
			})));
		}

		// Sequence 4 is like 2, but it makes sure the content is active and chains into the glow
		// pulse of 5.
		if (anim == 4) {
			GO_Content.gameObject.SetActive (true);
			GO_Content.anchoredPosition = new Vector3 (0f, -108f, 0f);
			canvasGroup.alpha = 0f;
			GO_BackInDone_Glow.gameObject.SetActive (false);
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", (System.Action<float>)((float newValue) => {
				canvasGroup.alpha = newValue;
			}), "onComplete", (System.Action)(() => {
				Animate(5);
			})));
		}

		if (anim == 5) {
			GO_BackInDone_Glow.gameObject.SetActive (true);
			GO_BackInDone_Glow.color = new Color (1f, 1f, 1f, 0f);
			// The glow's alpha pulses between 0 and 1 every 0.4 s until another Animate call or a
			// Hide stops it.
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.4f, "easetype", iTween.EaseType.linear, "loopType", "pingPong", "onupdate", (System.Action<float>)((float newValue) => {
				GO_BackInDone_Glow.color = new Color(1f,1f,1f, newValue);
			}), "onComplete", (System.Action)(() => {
			})));
		}
		// Sequence 6 slides up from -108 to 2 at full alpha in 0.1 s, then hides.
		if (anim == 6) {
			GO_Content.anchoredPosition = new Vector3 (0f, -108f, 0f);
			GO_Mark.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			canvasGroup.alpha = 1.0f;
			GO_BackInDone_Glow.gameObject.SetActive (false);
			iTween.ValueTo (GO_Content.gameObject, iTween.Hash ("from", 0f, "to", 1f, "time", 0.1f, "easetype", iTween.EaseType.easeInBounce, "onupdate", (System.Action<float>)((float newValue) => {
				float newYPos = -108f+(110f*newValue);
				GO_Content.anchoredPosition = new Vector3(0f,newYPos,0f);
			}), "onComplete", (System.Action)(() => {
				Hide();
			})));
		}
	}

	public void Show(){
		iTween.Stop(GO_Content.gameObject);
		GO_Content.gameObject.SetActive (true);
	}
	/// <summary>
	/// Hide clears active; JustHide stops and deactivates the same way but leaves active unchanged.
	/// </summary>
	public void Hide(){
		active = false;
		iTween.Stop(GO_Content.gameObject);
		GO_Content.gameObject.SetActive (false);
	}
	public void JustHide(){
		iTween.Stop(GO_Content.gameObject);
		GO_Content.gameObject.SetActive (false);
	}

	public void SetData(DataTaskLive dataLiveTask){
		this.dataLiveTask = dataLiveTask;
		UpdateContent ();
	}

	public void UpdateContent(){
		// NONE and PASSIVE tasks show nothing; other states reset to the resting pose at full
		// alpha.
		if (dataLiveTask.State == TaskState.NONE || dataLiveTask.State == TaskState.PASSIVE) {

			Hide ();
		} else {
			GO_Content.anchoredPosition = new Vector3 (0f, -108f, 0f);
			canvasGroup.alpha = 1.0f;
			// Progress is shown as count over total, for example "3 / 10".
			Text_ReviveCoins.text = dataLiveTask.EnemyCount + " / " + dataLiveTask.EnemyTotalCount;
			Image_Enemy.sprite = ManagerResources.Instance.GetSprite_Char (dataLiveTask.EnemyID);
			if (dataLiveTask.State == TaskState.FINISHED) {
				GO_Content.gameObject.SetActive (true);
				GO_Mark.SetActive (false);
				GO_Mark_Check.SetActive (true);
				GO_BackInProcess.SetActive (false);
				GO_BackInDone.SetActive (true);
			} else  if (dataLiveTask.State == TaskState.IDLE || dataLiveTask.State == TaskState.ACTIVE) {
				GO_Content.gameObject.SetActive (true);
				GO_Mark.SetActive (true);
				GO_Mark_Check.SetActive (false);
				GO_BackInProcess.SetActive (true);
				GO_BackInDone.SetActive (false);
			}
		}
	}

}
