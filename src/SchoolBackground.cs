/*
 * Keeps a single row of school tiles and a decoration strip with the camera. Decorations hold the
 * gap set by SetCameraOffset. The leftmost tile is moved to the right end once the camera passes
 * it; the tiles are never shifted by a speed here.
 */
using UnityEngine;
using System.Collections.Generic;

public class SchoolBackground : BaseBackground {
	public bool				active;
	public float			speed1;
	public List<ItemBack>	arrayBackground1;
	public ItemBack			Decorations;
	float 					_diffXDecorations;

	override public void Activate(){
		base.Activate();

		backState 			= BackState.MOVING;

		_prefCameraX = 0;
	}

	override public void SetCameraOffset(float xValue){
		_diffXDecorations = Decorations.transform.position.x - xValue;
	}

	override public void Stop(){
		backState	= BackState.IDLE;
	}

	override public void FallowCameraX(float cameraX){
		// Repeated calls with the same camera x are skipped, but the first call after Activate
		// always runs because the stored value is 0.
		if ((_prefCameraX != 0) && (_prefCameraX == cameraX)) {
			return;
		}

		_prefCameraX			= cameraX;

		Decorations.SetXValue (cameraX - _diffXDecorations);

		ItemBack backItem = arrayBackground1 [0];

		if ((backItem.xValue + (backItem.width*1.1f)) < cameraX) {
			arrayBackground1.RemoveAt (0);
			arrayBackground1.Add (backItem);

			backItem = arrayBackground1 [0];
			// This sums the new first tile's x and the widths of the tiles in between: three tiles
			// of width 20 with the new first at 20 give 60.
			float x = backItem.xValue + backItem.width;
			for (int i = 1; i < arrayBackground1.Count - 1; i++) {
				x += arrayBackground1 [i].width;
			}
			backItem = arrayBackground1 [arrayBackground1.Count - 1];
			backItem.SetXValue (x);
		}
	}
}
