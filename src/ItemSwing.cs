/*
 * Bobs targetTransform up and down on a sine wave around its starting local position. Awake
 * records that rest position and applies the starting phase at once. Each frame while isOn, the
 * phase advances and the height is recomputed from the rest height.
 */
using UnityEngine;

public class ItemSwing : MonoBehaviour {
	public bool		isOn;
	public float	swingSpeed;
	public float	swingPower;
	public float	swingStart;
	public Transform targetTransform;


	Vector3 _positionStart;
	float	_timeValue;

	void Awake(){
		_positionStart		= targetTransform.localPosition;

		// With swingStart 0 the target starts exactly at rest, and with swingStart π/2 it starts
		// swingPower above it.
		_timeValue			= swingStart;
		float valueSet = Mathf.Sin (_timeValue)*swingPower;
		targetTransform.localPosition = new Vector3(_positionStart.x,_positionStart.y + valueSet,_positionStart.z);
	}

	void Update(){
		if (isOn) {
			_timeValue					+= Time.deltaTime*swingSpeed;

			float valueSet = Mathf.Sin (_timeValue)*swingPower;

			// Only y swings: the current x is kept and z is pinned back to its starting value.
			targetTransform.localPosition = new Vector3(targetTransform.localPosition.x,_positionStart.y + valueSet,_positionStart.z);	
		}
	}
}
