/*
 * Exposes a static Instance property and keeps serialized references to a canvas and a door
 * particle prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanvasDoorsToGame : MonoBehaviour {

	public static CanvasDoorsToGame Instance{ get; private set;}		// Singleton.

	[SerializeField] private Canvas canvas;
	[SerializeField] private GameObject prefabDoorsToGameParticles;

	private ParticleSystem _particles;
}
