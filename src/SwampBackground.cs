/*
 * Scrolls a swamp backdrop in two parallax layers, with decorations at a fixed camera gap and a
 * swinging mountain. Activate places the mountain at the camera half width and clears the last
 * camera x. FallowCameraX does its work only on calls where the camera x changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwampBackground : BaseBackground {
	public bool				active;

	public float			speed1;
	public float			speed2;

	public float			speedMountain;
	public float			mountainPower;

	public List<ItemBack>	arrayBackground1;
	public List<ItemBack>	arrayBackground2;
	public ItemBack			itemBackMountain;
	public ItemBack			Decorations;

	float 					_diffXDecorations;
	float					_timeValue;

	public Transform Mountain;

	override public void Activate(){
		base.Activate();

		// The mountain's local x becomes ManagerParams.CameraHalfWidth, its y is kept and z is set
		// to 0.
		Mountain.localPosition = new Vector3(ManagerParams.CameraHalfWidth, Mountain.localPosition.y, 0);

		backState 			= BackState.MOVING;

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
		// The first call after Activate always runs because the stored value is 0.
		if ((_prefCameraX != 0) && (_prefCameraX == cameraX)) {
			return;
		}

		_prefCameraX			= cameraX;

		Decorations.SetXValue (cameraX - _diffXDecorations);

		ItemBack backItem;

		// Shift per frame is speed × _direction × frame time: speed 2, direction −1 and 0.02 s
		// give −0.04.
		float displacement 	= speed1 * _direction * Time.deltaTime;
		for (int i = 0; i < arrayBackground1.Count; i++) {
			backItem 				= arrayBackground1 [i];
			backItem.SetXValue (backItem.xValue + displacement);
		}
		backItem = arrayBackground1 [0];

		if ((backItem.xValue + (backItem.width*1.1f)) < cameraX) {
			arrayBackground1.RemoveAt (0);
			arrayBackground1.Add (backItem);

			backItem = arrayBackground1 [0];
			// This puts the recycled item after the chain: items of width 15 with the new first at
			// 30 give 30 + 15 + 15 = 60 for three items.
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


		// The swing uses the phase before it advances, so right after Stop the mountain gets
		// sin(0) = 0; because of the early exit the phase only advances on frames where the camera
		// moved.
		itemBackMountain.Swing (Mathf.Sin (_timeValue) * mountainPower);
		_timeValue += Time.deltaTime * speedMountain;
	}
}
