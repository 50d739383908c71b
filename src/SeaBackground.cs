/*
 * Drives a sea backdrop. Activate places the far landmark, restarts the clouds, gives each wave
 * row a phase and starts the whale. After that, each FallowCameraX updates the direction,
 * decorations, wave rows, clouds and whale. Unlike the layered backgrounds it never skips a call
 * when the camera is still.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SeaBackground : BaseBackground {
	public bool									active;

	public float								speed0;
	public float								speed1;
	public float								speed2;

	public float								speedMoon;
	public float								moonPower;

	public List<ItemWaveRow>					arrayWaves;
	public ItemBack								Decorations;
	public ItemWhale							Item_Whale;

	public List<ItemCloud> 						arrayItemClouds;
	public Transform							Point_CloudsMin;
	public Transform							Point_CloudsMax;

	Vector3										_defaultMoonPosition;
	float 										_diffXDecorations;
	float 										_timeValue;

	float										_lastCameraX;

    public Transform sea_azkaban;

	override public void Activate(){
		base.Activate();

		backState 			= BackState.MOVING;


        // Sets the landmark's local x to ManagerParams.CameraHalfWidth, keeping its y and putting
        // z at 0.
        sea_azkaban.localPosition = new Vector3(ManagerParams.CameraHalfWidth, sea_azkaban.localPosition.y, 0);

        _lastCameraX 	= 0;

		foreach (ItemCloud item in arrayItemClouds) {
			item.Activate (item.transform.position);
		}

		for (int j = 0; j < arrayWaves.Count; j++) {
			// Rows get phases 0, 0.5, 1.0 and so on, so neighbouring rows sway out of step.
			arrayWaves [j].Activate (j*0.5f);
		}

		Item_Whale.Activate ();
	}

	override public void SetCameraOffset(float xValue){
		_diffXDecorations = Decorations.transform.position.x - xValue;
	}

	override public void Stop(){
		_timeValue 	= 0;
		backState	= BackState.IDLE;
	}

	override public void FallowCameraX(float cameraX){
		// Mathf.Sign returns 1 for zero, so a still camera counts as moving right; the first call
		// after Activate measures from 0.
		_direction				= Mathf.Sign(cameraX - _lastCameraX);
		_lastCameraX			= cameraX;

		Decorations.SetXValue (cameraX - _diffXDecorations);

		for (int j = 0; j < arrayWaves.Count; j++) {
			arrayWaves [j].FallowCameraX (cameraX);
		}

		foreach (ItemCloud item in arrayItemClouds) {
			item.EnterFrame (speedScale);

			if (item.transform.position.x < cameraX) {
				// A cloud left of cameraX is respawned at Point_CloudsMin's x, at a random height
				// between the two cloud points.
				float valueY		= UnityEngine.Random.Range (Point_CloudsMin.position.y, Point_CloudsMax.position.y);
				item.Activate(new Vector3 (Point_CloudsMin.position.x, valueY, Point_CloudsMin.position.z));
			}
		}

		Item_Whale.EnterFrame ();
	}
}
