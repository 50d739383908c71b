/*
 * Scrolls a night-yard backdrop in three parallax layers, with decorations at a fixed camera gap
 * and a moon that bobs on its own in Update. FallowCameraX moves layers only when the camera x
 * changed. The moon keeps moving every frame while the state is IDLE or MOVING.
 */
using UnityEngine;
using System.Collections.Generic;

public class YardNightBackground : BaseBackground {
	public bool				active;
	public float			speed0;
	public float			speed1;
	public float			speed2;

	public float			speedMoon;
	public float			moonPower;

	public List<ItemBack>	arrayBackground0;
	public List<ItemBack>	arrayBackground1;
	public List<ItemBack>	arrayBackground2;
	public ItemBack			Decorations;
	public Transform		Moon;

	Vector3					_defaultMoonPosition;
	float 					_diffXDecorations;
	float					_timeValue;

	override public void Activate(){
		base.Activate();

		backState 			= BackState.MOVING;

		// The moon's rest position is captured at each Activate, so later bobbing is measured from
		// wherever it sits then.
		_defaultMoonPosition	= Moon.localPosition;

		_prefCameraX = 0;
	}

	override public void SetCameraOffset(float xValue){
		_diffXDecorations = Decorations.transform.position.x - xValue;
	}

	override public void Stop(){
		_timeValue 		= 0;
		backState	= BackState.IDLE;
	}

	override public void FallowCameraX(float cameraX){
		// A camera sitting exactly at 0 never takes this exit.
		if ((_prefCameraX != 0) && (_prefCameraX == cameraX)) {
			return;
		}

		_prefCameraX			= cameraX;

		Decorations.SetXValue (cameraX - _diffXDecorations);

		ItemBack backItem;

		// Shift per frame is speed × _direction × frame time: speed 2, direction −1 and 0.02 s
		// give −0.04.
		float displacement = speed0 * _direction * Time.deltaTime;
		for (int i = 0; i < arrayBackground0.Count; i++) {
			backItem 				= arrayBackground0 [i];
			backItem.SetXValue (backItem.xValue + displacement);
		}
		backItem = arrayBackground0 [0];

		// The 10% width margin delays recycling until the item is clearly behind cameraX.
		if ((backItem.xValue + (backItem.width*1.1f)) < cameraX) {
			arrayBackground0.RemoveAt (0);
			arrayBackground0.Add (backItem);

			backItem = arrayBackground0 [0];
			// This sums the new first item's x and the widths of all but the recycled item: three
			// items of width 20 with the new first at 20 give 60.
			float x = backItem.xValue + backItem.width;
			for (int i = 1; i < arrayBackground0.Count - 1; i++) {
				x += arrayBackground0 [i].width;
			}
			backItem = arrayBackground0 [arrayBackground0.Count - 1];
			backItem.SetXValue (x);
		}


		displacement 	= speed1 * _direction * Time.deltaTime;
		for (int i = 0; i < arrayBackground1.Count; i++) {
			backItem 				= arrayBackground1 [i];
			backItem.SetXValue (backItem.xValue + displacement);
		}
		backItem = arrayBackground1 [0];

		if ((backItem.xValue + (backItem.width*1.1f)) < cameraX) {
			arrayBackground1.RemoveAt (0);
			arrayBackground1.Add (backItem);

			backItem = arrayBackground1 [0];
			float x = backItem.xValue + backItem.width;
			for (int i = 1; i < arrayBackground1.Count - 1; i++) {
				x += arrayBackground1 [i].width;
			}
			backItem = arrayBackground1 [arrayBackground1.Count - 1];
			backItem.SetXValue (x);
		}



		displacement 	= speed2 * _direction * Time.deltaTime;
		for (int i = 0; i < arrayBackground2.Count; i++) {
			backItem 				= arrayBackground2 [i];
			backItem.SetXValue (backItem.xValue + displacement);
		}
		backItem = arrayBackground2 [0];

		if ((backItem.xValue + (backItem.width*1.1f)) < cameraX) {
			arrayBackground2.RemoveAt (0);
			arrayBackground2.Add (backItem);

			backItem = arrayBackground2 [0];
			float x = backItem.xValue + backItem.width;
			for (int i = 1; i < arrayBackground2.Count - 1; i++) {
				x += arrayBackground2 [i].width;
			}
			backItem = arrayBackground2 [arrayBackground2.Count - 1];
			backItem.SetXValue (x);
		}
	}

	void Update () {
		// Any other BackState freezes the moon where it is; Stop resets the phase, so the next
		// Update puts the moon back at rest.
		if ((backState == BackState.IDLE) || (backState == BackState.MOVING)) {
			// The sine keeps the moon within moonPower above or below its rest height, and the
			// phase advances after the move.
			Moon.localPosition = new Vector3(_defaultMoonPosition.x, _defaultMoonPosition.y + Mathf.Sin(_timeValue)*moonPower , _defaultMoonPosition.z);

			_timeValue+= Time.deltaTime*speedMoon;
		}
	}
}
