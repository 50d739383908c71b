/*
 * Shows a level-up banner with the new level number and plays a success sound. Hiding it is
 * scheduled through ManagerTime.Delay with a 1.5s argument. The content is deactivated only after
 * the animator has reached its hide state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelLevelUp : MonoBehaviour {

	public Animator animatorPanelLevelUp;

	public GameObject GO_Content;
	public GameObject Image_Glow;
	public GameObject Text_LevelUp;
	public GameObject LevelItem;
	public Text Text_Level;

	// Initialize the script.
	void Awake(){

		GO_Content.SetActive (false);
	}

	public void Activate(int level){

		ManagerSounds.PlayEffect ("fx_success1");

		Text_Level.text = level.ToString();
		GO_Content.SetActive (true);

		animatorPanelLevelUp.SetTrigger ("Show");

		ManagerTime.Instance.Delay (1.5f, () => {
			Hide();	
		});
	}

	// Hide the panel.
	public void Hide(){

		animatorPanelLevelUp.SetTrigger ("Hide");
		StartCoroutine(DisablePanelDeleyed());
	}

	IEnumerator DisablePanelDeleyed(){

		bool closedStateReached = false;
		bool wantToClose = true;
		// Polls at the end of each frame. The state name is read only when layer 0 is not
		// mid-transition, so the content is not deactivated before LevelUp_Hide is really current.
		while (!closedStateReached && wantToClose){
			if (!animatorPanelLevelUp.IsInTransition(0))
				closedStateReached = animatorPanelLevelUp.GetCurrentAnimatorStateInfo(0).IsName("LevelUp_Hide");

			yield return new WaitForEndOfFrame();
		}

		if (wantToClose){
			GO_Content.SetActive(false);
		}
	}
}
