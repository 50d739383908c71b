/*
 * Rate pop-up that closes itself, stores the current time in timeStamp and opens the URL of the
 * RATE reward row.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopUpRate : MonoBehaviour
{
	[SerializeField]
	private Image Image_Background;
	[SerializeField]
	private Animator AnimatorPopUp;
	public int timeStamp;

	void Start()
	{
	}

	public void Trigger_ButtonClick_Close()
	{
		this.gameObject.SetActive(false);
	}

	public void Trigger_ButtonClick_Rate()
	{
		this.Trigger_ButtonClick_Close();
		this.timeStamp = Common.TimeCurrent();
		DataRewardRow dataReward = PanelRewards.dataRewards.GetDataReward(RewardType.RATE);
		Application.OpenURL(dataReward.url);
	}
}
