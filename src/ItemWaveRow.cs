/*
 * Keeps a row of wave sprites ahead of the camera and sways the whole row. The owner sets a phase
 * with Activate and then calls FallowCameraX every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemWaveRow : MonoBehaviour {
	public List<Transform> arrayWaves;
	public float rotationSpeed;
	public float waveWidth;
	public float rotationAmplitude;

	Vector3 _defaultPosition;
	float _timeValue;

	void Awake(){
		_defaultPosition = transform.position;
	}

	public void Activate(float timeV){
		_timeValue = timeV;
	}

	public void FallowCameraX(float cameraX){
		Transform waveItem = arrayWaves [0];
		// A wave is recycled once its scaled right edge is more than 5 units left of cameraX, and
		// at most one wave moves per call.
		if ((waveItem.position.x + (waveWidth*transform.localScale.x)) < cameraX - 5f) {
			arrayWaves.RemoveAt (0);
			arrayWaves.Add (waveItem);

			waveItem = arrayWaves [0];
			// The new x is the new first wave's local x plus (Count − 1) scaled widths: 4 waves of
			// width 10 with the first at 10 put the recycled wave at 40.
			float x = waveItem.localPosition.x + (waveWidth * transform.localScale.x);
			for (int i = 1; i < arrayWaves.Count - 1; i++) {
				x += waveWidth * transform.localScale.x;
			}
			waveItem = arrayWaves [arrayWaves.Count - 1];
			waveItem.localPosition = new Vector3 (x, 0f, 0f);

		}

		_timeValue+= Time.deltaTime*rotationSpeed;

		// Both offsets share one cosine, so the row sways along a straight diagonal whose vertical
		// travel is 0.4 of the horizontal.
		float x_rotation 	= Mathf.Cos (_timeValue)*rotationAmplitude;
		float y_rotation	= Mathf.Cos (_timeValue)*rotationAmplitude*0.4f;

		transform.position = new Vector3(_defaultPosition.x + x_rotation,_defaultPosition.y + y_rotation,_defaultPosition.z);
	}
}
