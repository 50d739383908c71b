/*
 * Shows how many won chests remain beyond one, with the sprite of the last stored chest, and hides
 * itself when the player holds one chest or none.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestsCount : MonoBehaviour
{
	public Text Text_Chests;
	public Image Image_Chest;

	public void UpdateCount()
	{
		int count = ManagerGame.Instance.Player.GetWonChestsCount();

		Text_Chests.text = "CHESTS LEFT: " + (count - 1);
		if (1 < count)
		{
			DataWonChest data = ManagerGame.Instance.Player.GetChestAt(count - 1);
			Image_Chest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(data.ChestID));
			gameObject.SetActive(true);
		}			
		else
		{
			gameObject.SetActive(false);
		}
	}
}
