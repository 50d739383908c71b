/*
 * Three-layer version of the scrolling background, with a bobbing moon and a flying bat.
 * FallowCameraX pins Decorations to the camera, then scrolls and recycles the tiles in
 * arrayBackground0 to 2, each at its own speed. Update bobs the moon on a sine of accumulated
 * time. Activate records the moon's rest position and starts the bat.
 */
using System.Collections.Generic;
using UnityEngine;

public class HalloweenBackground : BaseBackground {

	[Header("BOOLEANS")]
	public bool active;

	[Header("FLOATS")]
	public float speed0;
	public float speed1;
	public float speed2;
	public float speedMoon;
	public float moonPower;

	[Header("NODES")]
	public ItemBat Item_Bat;
	public List<ItemBack> arrayBackground0;
	public List<ItemBack> arrayBackground1;
	public List<ItemBack> arrayBackground2;
	public ItemBack Decorations;
	public Transform Moon;

	private Vector3 _defaultMoonPosition;

	private float _diffXDecorations;
	private float _timeValue;

	public override void Activate(){
		base.Activate ();
		backState = BackState.MOVING;
		// The rest position is captured on each Activate, so activating while the moon is mid-bob
		// makes that offset position the new rest point.
		_defaultMoonPosition = Moon.localPosition;

		_prefCameraX = 0f;

		Item_Bat.Activate ();
	}

	public override void SetCameraOffset(float xValue){
		_diffXDecorations = (Decorations.transform.position.x - xValue);
	}

	/// <summary>
	/// Resetting _timeValue returns the moon to rest on the next frame, since sin(0) is 0.
	/// </summary>
	public override void Stop (){
		_timeValue = 0f;
		backState = BackState.IDLE;
	}
	public override void FallowCameraX (float cameraX){
		if (_prefCameraX!=0f && _prefCameraX==cameraX) {
			return;
		}
		_prefCameraX = cameraX;
		Decorations.SetXValue (cameraX - _diffXDecorations);



		ItemBack _item;
		float _step = (speed0 * _direction) * Time.deltaTime;
		for (int i = 0; i < arrayBackground0.Count; i++) {
			_item = arrayBackground0 [i];
			_item.SetXValue (_item.xValue + _step);
		}
		_item = arrayBackground0 [0];
		// Each list must hold at least one item. A tile wraps once its x plus 110% of its width is
		// below cameraX, so a tile at x 0 with width 10 wraps when cameraX exceeds 11.
		if (_item.xValue + _item.width * 1.1f < cameraX) {
			arrayBackground0.RemoveAt (0);
			arrayBackground0.Add (_item);

			_item = arrayBackground0 [0];
			// The recycled tile is placed at the right edge of the tile before it: the new first
			// tile's x plus every width up to index Count-2.
			float _xNext = _item.xValue + _item.width;
			for (int i = 1; i < arrayBackground0.Count - 1; i++) {
				_xNext += arrayBackground0 [i].width;
			}
			_item = arrayBackground0 [(arrayBackground0.Count - 1)];
			_item.SetXValue (_xNext);
		}

		_step = (speed1 * _direction) * Time.deltaTime;
		for (int i = 0; i < arrayBackground1.Count; i++) {
			_item = arrayBackground1 [i];
			_item.SetXValue (_item.xValue + _step);
		}
		_item = arrayBackground1 [0];
		if (_item.xValue + _item.width * 1.1f < cameraX) {
			arrayBackground1.RemoveAt (0);
			arrayBackground1.Add (_item);

			_item = arrayBackground1 [0];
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

	void Update () {
		if (backState == BackState.IDLE || backState == BackState.MOVING) {
			// The moon's y is its rest y plus sin(t)*moonPower, so a moonPower of 0.5 swings it
			// 0.5 above and below rest; speedMoon sets how fast t grows.
			Moon.localPosition = new Vector3 (_defaultMoonPosition.x, _defaultMoonPosition.y+(Mathf.Sin (_timeValue) * moonPower), _defaultMoonPosition.z);
			_timeValue += Time.deltaTime * speedMoon;
		}

	}

}
