/*
 * Keeps a single Manager across scene loads; later copies destroy their own GameObject. Awake also
 * sets up DOTween tween capacity and turns off Unity logging.
 */
using UnityEngine;
using DG.Tweening;

public class Manager : MonoBehaviour
{

	private static Manager _instance = null;
	public static Manager Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{

		if (_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}

		// DOTween init
		DOTween.Init();
		DOTween.Init(true, true, LogBehaviour.Verbose)
			.SetCapacity(200, 10);
		Debug.unityLogger.logEnabled = false;
	}

	void Start()
	{

	}

}
