using UnityEngine;

/// <summary>
/// The menu canvas whose sorting order each panel sets when it opens, so the panel is drawn in front
/// of or behind the hero, wand and spell models (0 for flat panels, 10 to 50 for the model panels).
/// </summary>
public class CanvasLayer : MonoBehaviour
{
	private static CanvasLayer _instance = null;
	// Kept so an instance that wakes up later still takes the last layer asked for.
	private static int _layer;

	public Canvas canvas;

	private void Awake()
	{
		if (_instance != null && _instance != this)
			return;

		_instance = this;
		canvas.sortingOrder = _layer;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public static void SetLayer(int layer)
	{
		_layer = layer;

		if (_instance != null)
		{
			_instance.canvas.sortingOrder = layer;
		}
	}
}
