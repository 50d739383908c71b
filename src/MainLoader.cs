/*
 * Starts the background music, then loads the MainMenu scene asynchronously in a coroutine and
 * shows "Loading Complete" once the operation is done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainLoader : MonoBehaviour {

	public Text Text_Percent;

	void Start (){

		ManagerSounds.PlayBackground ("music");
		StartCoroutine(LoadYourAsyncScene());
	}

	IEnumerator LoadYourAsyncScene(){

		AsyncOperation async = SceneManager.LoadSceneAsync ("MainMenu");

		// The percentage is read only once, before the wait loop, so it shows the progress at that
		// moment.
		int scaledPerc = (int)(async.progress * 100);
		Text_Percent.text = scaledPerc.ToString() + "%";

		async.allowSceneActivation = true;

		while (!async.isDone) {
			yield return null;
		}

		//Loading completed
		Text_Percent.text = "Loading Complete";
	}
}
