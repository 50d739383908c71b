using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows where a store purchase stands. Processing has no close button, because a result replaces
/// it; the other states wait for the player to close them.
/// </summary>
public class PanelInAppPurchaseStatus : MonoBehaviour
{
	public enum EState
	{
		Processing,
		Successful,
		Failed,
		NoConnection
	}

	public Text Text_Status;
	public GameObject GO_Processing;
	public GameObject GO_ButtonClose;

	private EState _state;

	/// <summary>
	/// Opening while already open only swaps the text, so a quick result replaces Processing.
	/// </summary>
	public void Open(EState state)
	{
		_state = state;

		gameObject.SetActive(true);

		switch (_state)
		{
			case EState.Processing:
				Text_Status.text = "Processing...";
				break;
			case EState.Successful:
				Text_Status.text = "Purchase successful!";
				break;
			case EState.Failed:
				Text_Status.text = "Purchase failed. Please try again.";
				break;
			case EState.NoConnection:
				Text_Status.text = "No internet connection.";
				break;
		}

		GO_Processing.SetActive(_state == EState.Processing);
		GO_ButtonClose.SetActive(_state != EState.Processing);
	}

	public void Trigger_ButtonClick_Close()
	{
		gameObject.SetActive(false);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}
}
