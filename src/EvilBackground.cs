/*
 * Two-layer parallax background that drifts its tiles left and recycles them. Each FallowCameraX
 * call pins Decorations at the offset taken by SetCameraOffset. It then moves each layer by its
 * speed times deltaTime and wraps a row's lead tile to its end once that tile has scrolled off.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvilBackground :  BaseBackground{

	[Header("BOOLEANS")]
	public bool active;

	[Header("FLOATS")]
	public float speed1;
	public float speed2;

	[Header("LISTS")]
	public List<ItemBack> arrayBackground1;
	public List<ItemBack> arrayBackground2;
	public ItemBack Decorations;


	private float _diffXDecorations;
	private float _timeValue;

	public override void Activate(){
		base.Activate ();
		backState = BackState.MOVING;
		_prefCameraX = 0f;
	}

	public override void SetCameraOffset(float xValue){
		_diffXDecorations = (Decorations.transform.position.x - xValue);
	}

	public override void Stop (){
		_timeValue = 0f;
		backState = BackState.IDLE;
	}
	public override void FallowCameraX (float cameraX){
		// Calls where the camera has not moved are skipped, so the layers drift only while the
		// camera moves; a camera x of exactly 0 is never skipped.
		if (_prefCameraX!=0f && _prefCameraX==cameraX) {
			return;
		}
		_prefCameraX = cameraX;
		Decorations.SetXValue (cameraX - _diffXDecorations);



		ItemBack _item;
		float _step = (speed1 * _direction) * Time.deltaTime;
		for (int i = 0; i < arrayBackground1.Count; i++) {
			_item = arrayBackground1 [i];
			_item.SetXValue (_item.xValue + _step);
		}
		_item = arrayBackground1 [0];
		if (_item.xValue + _item.width * 1.1f < cameraX) {
			arrayBackground1.RemoveAt (0);
			arrayBackground1.Add (_item);

			_item = arrayBackground1 [0];
			// The recycled tile goes to the right edge of the tile now second to last. Tiles of
			// width 10 at 0, 10 and 20 become B, C, A, and A is placed at 10+10+10 = 30.
			float _xNext = _item.xValue + _item.width;
			for (int i = 1; i < arrayBackground1.Count - 1; i++) {
				_xNext += arrayBackground1 [i].width;
			}
			_item = arrayBackground1 [(arrayBackground1.Count - 1)];
			_item.SetXValue (_xNext);
		}

		_step = (speed2 * _direction) * Time.deltaTime;
		for (int i = 0; i < arrayBackground2.Count; i++) {
			_item = arrayBackground2 [i];
			_item.SetXValue (_item.xValue + _step);
		}
		_item = arrayBackground2 [0];
		if (_item.xValue + _item.width * 1.1f < cameraX) {
			arrayBackground2.RemoveAt (0);
			arrayBackground2.Add (_item);

			_item = arrayBackground2 [0];
			float _xNext = _item.xValue + _item.width;
			for (int i = 1; i < arrayBackground2.Count - 1; i++) {
				_xNext += arrayBackground2 [i].width;
			}
			_item = arrayBackground2 [(arrayBackground2.Count - 1)];
			_item.SetXValue (_xNext);
		}

	}

}
