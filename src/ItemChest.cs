using UnityEngine;

/// <summary>
/// A chest picture whose transparency its card sets, e.g. dimmed once the card is flipped.
/// </summary>
public class ItemChest : MonoBehaviour {

	public CanvasGroup canvasGroup;

	public void SetAlpha(float alpha){

		canvasGroup.alpha = alpha;
	}
}
