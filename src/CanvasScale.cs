using UnityEngine;

public class CanvasScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// 0 matches the screen width and 1 the height, with values between blending the two.
		GetComponent<UnityEngine.UI.CanvasScaler> ().matchWidthOrHeight = ManagerParams.CanvasScale;
	}
}
