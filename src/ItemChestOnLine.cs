/*
 * Shows a chest's sprite in a UI Image, chosen by the chest's index from ManagerGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemChestOnLine : MonoBehaviour
{
  public Image Image_Chest;
  public CanvasGroup canvasGroup;

  public void SetChest(Chests chestID)
  {
    Image_Chest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chestID));
  }
}
