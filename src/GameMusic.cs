/*
 * Singleton that hides itself on Awake and plays a location's background clip, loaded from
 * Resources by name, one second after PlayMusic is called. If the clip is missing, PlayMusic
 * returns silently and leaves the object active.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour {

	public AudioSource source;
	public string music;

	public AudioClip clip;

	public static GameMusic _instance;

	public static GameMusic Instance{ get { return _instance; }}

	void Awake(){
		_instance = this;
		this.gameObject.SetActive (false);
	}

	public void PlayMusic(string location){
		this.gameObject.SetActive (true);

		AudioClip loadedClip = Resources.Load("Music/fx_loc_bkgr_"+location) as AudioClip;
		if (loadedClip==null) {
			return;
		}
		clip = Instantiate (loadedClip);
		if (clip==null) {
			return;
		}
		ManagerTime.Instance.Delay (1f, () => {
			source.clip = clip;
			source.volume = ManagerSounds.volumeGlobalBackgrounds;
			source.Play();
		});
	}
	public void StopMusic(){
		source.Stop ();
		source.clip = null;

	}


}
