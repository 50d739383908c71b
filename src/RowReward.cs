/*
 * Displays one reward row and keeps its done state across restarts under the PlayerPrefs key
 * FreeReward_ plus the rewardID. SetData picks the active or done look from that key; MakeItDone
 * writes it and animates the check mark.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class RowReward : MonoBehaviour 
{
    //! Members

    /** UI */
    public GameObject GO_Active;
    public GameObject GO_Done;
    public Text Text_Coins;
    public Image Image_Icon;
    public Text Text_Name;
    public Transform GO_Check;
    public Button button;

    /** Identity */
    [SerializeField]
    private bool _isDone;

    /** Properties */
    public DataRewardRow dataRow;


    //! Assitance

    /** Set Data */
    public void SetData(DataRewardRow dataRow, Sprite sprite)
    {
        this.dataRow = dataRow;

        Image_Icon.sprite = sprite;
        
        Text_Name.text = this.dataRow.name;
        Text_Coins.text = dataRow.coins.ToString();

        // GetInt returns 0 for a missing key, so a reward never completed shows as active and
        // clickable.
        if (PlayerPrefs.GetInt("FreeReward_" + this.dataRow.rewardID) == 1)
        {
            _isDone = true;
            GO_Active.SetActive(false);
            GO_Done.SetActive(true);
            button.interactable = false;
        } 
        else
        {
            _isDone = false;
            GO_Active.SetActive(true);
            GO_Done.SetActive(false);
            button.interactable = true;
        }
    }


    /** Make it Done */
    public void MakeItDone()
    {
        PlayerPrefs.SetInt("FreeReward_" + dataRow.rewardID, 1);
        _isDone = true;

        // Killing running tweens and resetting the scale lets repeated calls start from size 1.
        GO_Check.DOKill();
        GO_Check.localScale = Vector3.one;
        // The check grows to 1.3 and back in two 0.2 second loops; OnStepComplete fires after each
        // loop, so the done look appears at the peak.
        GO_Check.DOScale(1.3f, 0.2f).SetEase(Ease.InBounce).SetLoops(2, LoopType.Yoyo).OnStepComplete(() => 
        {
            GO_Active.SetActive(false);
            GO_Done.SetActive(true);
        });
    }

    /** Properties */

        /** Is Done */
        public bool IsDone { get { return _isDone; } }


}
