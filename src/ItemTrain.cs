/*
 * Slides a train left at trainSpeed from a spawn point. The owner calls Activate to place it, then
 * calls EnterFrame every frame, since nothing here runs by itself.
 */
using UnityEngine;

public class ItemTrain : MonoBehaviour {
	public Transform	Point_Start;
	public Transform	Point_End;

	public bool			isOn;
	public float		trainSpeed;
	Vector3				_positionStart;

	public void Activate(Vector3 position){
		// Point_Start's local x is taken out of the requested x before placing the train.
		position.x = position.x - Point_Start.localPosition.x;

		transform.position	= position;
		_positionStart		= position;

		isOn				= true;
	}

	public void EnterFrame(){
		if (isOn) {
			// y and z stay pinned to the values given at Activate.
			transform.position = new Vector3(transform.position.x - (trainSpeed*Time.deltaTime),_positionStart.y,_positionStart.z);	
		}
	}
}
