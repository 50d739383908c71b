/*
 * Runs a station backdrop with one tile row, a decoration strip, moving trains and a standing
 * train. Activate starts every train in place and drops the standing train at a random x between
 * Point_Min and Point_Max. FallowCameraX then updates the direction, decorations and tile row,
 * advances the moving trains and respawns any train left more than 35 units behind the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StationBackground : BaseBackground {
	public bool				active;
	public float			speed1;
	public List<ItemBack>	arrayBackground1;
	float					_lastCameraX;

	public ItemBack			Decorations;
	float 					_diffXDecorations;

	public Transform		Point_Min;
	public Transform		Point_Max;

	public List<ItemTrain> 	arrayItemTrains;
	public ItemTrain		ItemTrainStatic;

	override public void Activate(){
		base.Activate();

		backState 			= BackState.MOVING;
		_lastCameraX 		= 0;

		foreach (ItemTrain item in arrayItemTrains) {
			// Adding Point_Start's local offset cancels the subtraction inside ItemTrain.Activate,
			// so x stays put: a train at 50 with Point_Start at −4 gets 46, then 46 + 4 = 50.
			Vector3 valueSet	= item.transform.position + item.Point_Start.localPosition;
			valueSet.y 			= item.transform.position.y;
			item.Activate (valueSet);
		}

		float valueX		= UnityEngine.Random.Range (Point_Min.position.x, Point_Max.position.x);
		ItemTrainStatic.Activate(new Vector3 (valueX, ItemTrainStatic.transform.position.y, ItemTrainStatic.transform.position.z));
	}

	override public void SetCameraOffset(float xValue){
		_diffXDecorations = Decorations.transform.position.x - xValue;
	}

	override public void Stop(){
		backState	= BackState.IDLE;
	}

	override public void FallowCameraX(float cameraX){
		// Mathf.Sign gives 1 for zero, so a still camera counts as moving right.
		_direction				= Mathf.Sign(cameraX - _lastCameraX);
		_lastCameraX			= cameraX;

		Decorations.SetXValue (cameraX - _diffXDecorations);

		// Tiles in this row are not shifted by a speed here; they are only recycled.
		ItemBack backItem = arrayBackground1 [0];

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

		foreach(ItemTrain item in arrayItemTrains){
			item.EnterFrame ();

			if(item.Point_End.transform.position.x < (cameraX - 35)){
				float valueX		= UnityEngine.Random.Range (Point_Min.position.x, Point_Max.position.x);
				// A respawned train takes Point_Min's z instead of its own.
				item.Activate(new Vector3 (valueX, item.transform.position.y, Point_Min.position.z));
			}
		}

		// The standing train never gets EnterFrame, so it stays put until the camera is 35 units
		// past its end, then jumps to a new random x.
		if(ItemTrainStatic.Point_End.transform.position.x < (cameraX - 35)){
			float valueX		= UnityEngine.Random.Range (Point_Min.position.x, Point_Max.position.x);
			ItemTrainStatic.Activate(new Vector3 (valueX, ItemTrainStatic.transform.position.y, ItemTrainStatic.transform.position.z));
		}
	}
}
