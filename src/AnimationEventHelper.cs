/*
 * Public methods called by UI buttons and animation clips on this GameObject. They play named
 * sound effects, fire the ScaleOut trigger and deactivate the object when a clip ends. When the
 * splash ends, they start the music if it is not already playing, then open the quiz or the menu
 * panels depending on a saved flag.
 */
using UnityEngine;

public class AnimationEventHelper : MonoBehaviour {

	private int _soundIDMagic = -1;

	public void Trigger_ButtonClick_ScaleOut(){

		GetComponent<Animator>().SetTrigger("ScaleOut");
	}

	// Called at the end of the Info close animation. 
	public void AnimationEvent_Deactivate(){

		gameObject.SetActive (false);
	}

	public void AnimationEvent_OnQuizSchoolAppeared(){

		ManagerSounds.PlayEffect ("fx_success1");
	}

	public void AnimationEvent_OnQuizCharAppeared(){

		ManagerSounds.PlayEffect ("fx_success2");

		// The null check skips the call when nothing has subscribed to Shop.OnQuizCharAppeared.
		if (Shop.OnQuizCharAppeared != null) {
			Shop.OnQuizCharAppeared ();
		}
	}

	public void AnimationEvent_PlayMagicAmbientSound(){

	}

	// Splash ended.
	public void AnimationEvent_OnSplashEnded(){

		gameObject.SetActive (false);

		// Music starts only when no "music" source is found, so a track that is already playing
		// does not get a second copy.
		ItemAudioSource music = ManagerSounds.GetItemAudioSource ("music");
		if (music == null) {
			ManagerSounds.PlayBackground ("music");
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run with no saved flag the
		// quiz panel opens.
		if (PlayerPrefs.GetInt ("IsQuizCompleted") == 0) {
			PanelsManager.Instance.OpenQuizPanel ();
		} else {
			PanelsManager.Instance.OpenMenuPanels ();
		}
	}

	// Splash.
	public void AnimationEvent_PlaySplashSound(){

		ManagerSounds.PlayEffect ("fx_gamestart");
	}
		
	// Open panel.
	public void AnimationEvent_PlayPopupInSound(){

		ManagerSounds.PlayEffect ("fx_popupin");
	}

	// Close panel.
	public void AnimationEvent_PlayPopupOutSound(){
		
		ManagerSounds.PlayEffect ("fx_popupout");
	}
}
