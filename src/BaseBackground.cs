/*
 * Base class for scrolling location backgrounds. Activate stretches the sky, the brick cover and
 * every particle emitter's shape to the camera's full width. The other hooks are empty so
 * subclasses can override them. Subclasses share backState, the leftward _direction and the last
 * camera x.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBackground : MonoBehaviour {

	[Header("LISTS")]
	public BackState backState;
	public List<GameObject> arrayPrefabEnemyStand;
	public List<GameObject> arrayPrefabPlayerStand;

	[Header("COMPONENTS")]
	public SpriteRenderer Sky;
	public SpriteRenderer BricksCover;
	public List<ParticleSystem> arrayParticles;

	/// <summary>
	/// -1 makes subclasses move their layers toward smaller x.
	/// </summary>
	protected float _direction = -1f;
	public float speedScale = 1f;

	protected float _prefCameraX;

	public virtual void Activate(){
		// The full width is CameraHalfWidth*2, so a half-width of 5 gives 10.
		if (Sky != null) {
			Sky.size = new Vector2 (ManagerParams.CameraHalfWidth*2f, Sky.size.y);
		}
		if (BricksCover != null) {
			BricksCover.size = new Vector2 (ManagerParams.CameraHalfWidth*2f, BricksCover.size.y);
		}
		if (0<arrayParticles.Count){
			arrayParticles[0].transform.localPosition = new Vector3(ManagerParams.CameraHalfWidth,arrayParticles[0].transform.localPosition.y,0f);
			for (int i = 0; i < arrayParticles.Count; i++) {
				var _shapeModule = arrayParticles[i].shape;
				_shapeModule.scale = new Vector3(ManagerParams.CameraHalfWidth*2f,_shapeModule.scale.y,_shapeModule.scale.z);
			}
		}
	}
	public virtual void Stop(){
	}
	public virtual void SetCameraOffset(float xValue){
	}
	public virtual void FallowCameraX(float x){
	}
	public virtual void EnterFrame(float v){
	}
}
