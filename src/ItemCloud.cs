/*
 * Cloud that drifts left at a random speed between speedMin and speedMax once Activate places it.
 * Each EnterFrame moves it by speed*deltaTime*speedScale and holds y and z at the start position.
 */
using UnityEngine;

public class ItemCloud : MonoBehaviour {

	public bool isOn;

	public float speedMin;
	public float speedMax;
	public float speed;

	private Vector3 _positionStart;

	private float _timeValue;

	void Start () {
		
	}
	public void Activate(Vector3 position){
		this.transform.position = position;
		_positionStart = position;
		speed = Random.Range (speedMin, speedMax);
		isOn = true;
		_timeValue = 0f;
	}

	public void EnterFrame(float speedScale = 1f){
		if (isOn) {
			this.transform.position = new Vector3 (this.transform.position.x - speed * Time.deltaTime * speedScale, _positionStart.y, _positionStart.z);
		}
	}
}
