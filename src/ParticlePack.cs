/*
 * Plays or stops two groups of particle systems. In CLOSED mode the front group is stopped and the
 * back group plays. In OPENED mode both groups play. The active flag makes SetMode apply a new
 * mode right away only while the pack is playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlePack : MonoBehaviour {

	public bool active = false;

	// Mode 1: main back, other front
	// Mode 2: main front, other back
	public int mode;

	public List<ParticleSystem> arrayParticlesFront;
	public List<ParticleSystem> arrayParticlesBack;
	
	public void Play(){

		active = true;

		// For a mode that is neither CLOSED nor OPENED, the pack is marked active but no system is
		// started or stopped.
		if (mode == ModeParticles.CLOSED) {

			for (int i = 0; i < arrayParticlesFront.Count; i++) {
				arrayParticlesFront [i].Stop ();
			}
			for (int i = 0; i < arrayParticlesBack.Count; i++) {
				arrayParticlesBack [i].Play ();
			}

		} else if (mode == ModeParticles.OPENED) {

			for (int i = 0; i < arrayParticlesFront.Count; i++) {
				arrayParticlesFront [i].Play ();
			}
			for (int i = 0; i < arrayParticlesBack.Count; i++) {
				arrayParticlesBack [i].Play ();
			}
		}
	}

	public void SetMode(int mode){
		this.mode = mode;

		// When inactive, the mode is only stored, and the next Play applies it.
		if (active) {
			if (this.mode == ModeParticles.CLOSED) {

				for (int i = 0; i < arrayParticlesFront.Count; i++) {
					arrayParticlesFront [i].Stop ();
				}
				for (int i = 0; i < arrayParticlesBack.Count; i++) {
					arrayParticlesBack [i].Play ();
				}

			} else if (this.mode == ModeParticles.OPENED) {

				for (int i = 0; i < arrayParticlesFront.Count; i++) {
					arrayParticlesFront [i].Play ();
				}
				for (int i = 0; i < arrayParticlesBack.Count; i++) {
					arrayParticlesBack [i].Play ();
				}
			}
		}
	}

	public void Stop(){
		
		active = false;

		for (int i = 0; i < arrayParticlesFront.Count; i++) {
			arrayParticlesFront [i].Stop ();
		}
		for (int i = 0; i < arrayParticlesBack.Count; i++) {
			arrayParticlesBack [i].Stop ();
		}
	}
}
