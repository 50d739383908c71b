/*
 * Runs a whale that waits off the left of the view for a random delay, swims right, then starts
 * over. State 1 counts down the delay, state 2 moves the whale, and EnterFrame does nothing in
 * state 0.
 */
using UnityEngine;
using System;

public class ItemWhale : MonoBehaviour {
	public Transform	Point_Start;
	public Transform	Point_End;

	public float minDelay;
	public float maxDelay;
	public float valueDelay;
	public float speed;
	public Vector3 position;
	public int state; // 0-Idle; 1-Delay; 2-work

	Vector3 _defaultPosition;
	void Awake(){
		_defaultPosition = transform.position;
	}

	public void Activate(){
		// Half the view width is orthographicSize times the aspect ratio: size 5 on 1920×1080
		// gives about 8.89, so with the camera at 0 the whale starts near −18.89.
		transform.position = new Vector3 (Camera.main.transform.position.x - (Camera.main.orthographicSize * Screen.width / Screen.height) - 10,_defaultPosition.y,_defaultPosition.z);
		valueDelay = UnityEngine.Random.Range (minDelay, maxDelay);
		state = 1;
	}

	public float CameraRightX {
		get {
			return Camera.main.transform.position.x + (Camera.main.orthographicSize * Screen.width / Screen.height);
		}
	}

	public void EnterFrame(){
		if (state == 1) {
			valueDelay -= Time.deltaTime;
			// The switch to state 2 happens here, but the return means movement only begins on the
			// next call.
			if (valueDelay <= 0) {
				state = 2;
			}
			return;
		}
		if (state == 2) {
			transform.position = new Vector3 (transform.position.x + speed * Time.deltaTime, _defaultPosition.y, _defaultPosition.z);

			// When Point_End is beyond the view's right edge the cycle restarts; the 0 set here is
			// at once replaced by Activate's 1.
			if (CameraRightX < Point_End.position.x) {
				state = 0;

				Activate ();
			}
			return;
		}
	}
}
