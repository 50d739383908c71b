/*
 * Turns a list entry off while its x position lies outside a band around the scene and back on
 * when it returns. _active records the last state, so SetActive is called only on a change.
 */
using UnityEngine;

public class ScrollItem : MonoBehaviour
{
	protected bool _active;


	private void Awake()
	{
		_active = true;
		gameObject.SetActive(true);
		CheckEnable();
	}


	public void CheckEnable()
	{
		// The band is uneven. For SceneWidth 10, x must stay between -15 and 12.
		float screenMinX = -ManagerParams.SceneWidth * 1.5f;
		float screenMaxX = ManagerParams.SceneWidth * 1.2f;

		//Если предмет вне экрана
		if (transform.position.x < screenMinX || screenMaxX < transform.position.x)
		{
			if (_active)
			{
				_active = false;
				gameObject.SetActive(false);
			}
		}

		//Если предмет на экране
		else
		{
			if (!_active)
			{
				_active = true;
				gameObject.SetActive(true);
			}
		}
	}
}
