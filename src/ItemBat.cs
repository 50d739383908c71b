/*
 * Bat that crosses the screen again and again with no stop. Activate picks a random side and
 * heights and waits a random time between minTime and maxTime. PlayBat then tweens the bat along
 * that line over 5.8 s, and on completion picks a new path and schedules the next flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBat : MonoBehaviour {

	public bool active;

	public float minTime;
	public float maxTime;
	public float timeValue;

	public Vector3 positionFrom;
	public Vector3 positionTo;

	public void Activate(){
		// Random.Range(0,2) returns 0 or 1, so both directions are equally likely. The left end
		// sits at -1.2 half-widths with y from 9 to 15, and the right end at 2.5 half-widths with
		// y from 10 to 20.
		if (Random.Range(0,2)==0) {
			positionFrom = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, Random.Range (9f, 15f), 0f);
			positionTo = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, Random.Range (10f, 20f), 0f);
		} else {
			positionFrom = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, Random.Range (10f, 20f), 0f);
			positionTo = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, Random.Range (9f, 15f), 0f);
		}
		this.gameObject.SetActive (true);
		this.transform.position = positionFrom;
		timeValue = Random.Range (minTime, maxTime);

		active = true;
		StartCoroutine (DelayPlay (timeValue));
	}

	IEnumerator DelayPlay(float time){
		yield return new WaitForSeconds (time);

		PlayBat ();
	}


	public void PlayBat(){
		// easeOutBounce shapes the lerp factor, so the bat bounces near its destination.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 5.8f, "easetype", iTween.EaseType.easeOutBounce, "onupdate", (System.Action<float>)((float newValue) => {
			this.transform.localPosition = Vector3.Lerp(positionFrom,positionTo,newValue);
		}), "onComplete", (System.Action)(() => {
				active = true;
				timeValue = Random.Range (minTime, maxTime);
				if (Random.Range(0,2)==0) {
					positionFrom = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, Random.Range (9f, 15f), 0f);
					positionTo = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, Random.Range (10f, 20f), 0f);
				} else {
					positionFrom = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, Random.Range (10f, 20f), 0f);
					positionTo = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, Random.Range (9f, 15f), 0f);
				}

				StartCoroutine (DelayPlay (timeValue));
		})));
	}

}
