/*
 * Tile that moves only along x and keeps the y and z recorded at Awake. SetXValue updates xValue
 * for scrolling, while Swing offsets from the original x and leaves xValue unchanged.
 */
using UnityEngine;

public class ItemBack : MonoBehaviour {

	public float width;
	public float xValue;

	private Vector3 _defaultPosition;

	void Awake () {
		_defaultPosition = this.transform.localPosition;
		xValue = _defaultPosition.x;
	}

	public void SetXValue(float x){
		xValue = x;
		this.transform.localPosition = new Vector3(xValue,_defaultPosition.y,_defaultPosition.z);
	}

	public void Swing(float x){
		this.transform.localPosition = new Vector3(_defaultPosition.x+x,_defaultPosition.y,_defaultPosition.z);
	}


}
