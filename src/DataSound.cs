/*
 * Holds one sound clip and its volume. The string overload of Create loads the clip from Resources
 * by name and marks it native, while the AudioClip overload wraps a given clip and leaves
 * soundName at its default.
 */
using UnityEngine;

[System.Serializable]
public class DataSound
{
	public string soundName = "l";
	public AudioClip sound;
	public bool isNative;
	public float volume = 1f;
	public int fileSoundID = -1;

	public void Init () {
		// Resources.Load returns null when no asset matches soundName, so sound can end up null.
		sound = (AudioClip) Resources.Load (soundName);
	}
	
	public static DataSound Create (string soundName, float volume) {
		DataSound createSound = new DataSound ();

		createSound.soundName = soundName;
		createSound.volume = volume;
		createSound.isNative = true;
		
		createSound.Init ();

		return createSound;
	}
	
	public static DataSound Create (AudioClip audioClip, float volume) {
		DataSound createSound = new DataSound ();

		createSound.sound = audioClip;
		createSound.volume = volume;
		createSound.isNative = false;

		return createSound;
	}
}
