using UnityEngine;

/// <summary>
/// Bobs the object on the world Y axis around its start height by up to amplitude, at speed radians
/// per second.
/// </summary>
public class Floating : MonoBehaviour {

	Vector3 startPos;
	Vector3 targetPos;

	float time = 0;
	public float amplitude = 0.05f;
	public float speed = 2.0f;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		time += Time.deltaTime;
		// X and Z are re-read each frame, so other movement on those axes is kept while only Y is
		// overwritten.
		targetPos = transform.position;

		targetPos.y = startPos.y + Mathf.Sin (speed * time) * amplitude;

		transform.position = targetPos;
	}
}
