/*
 * Coin display inside the boost shop panel. It writes the current total at once and, when
 * animated, pulses the icon if coins rose, or turns the text red and shakes the content if they
 * did not. It works like the main coin panel but measures the difference itself and does not count
 * the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelCoinsInBoosts : MonoBehaviour
{
	public Text Text_Coins;

	public GameObject GO_Icon;
	public GameObject GO_Content;	
	
	private int _coinsLast;
	
	private void Awake()
	{
		// -1 marks that no value has been shown yet, and Start then updates without animation, so
		// the first difference is never displayed.
		_coinsLast = -1;
	}

	private void Start()
	{
		UpdateContent(false);
	}

	public void UpdateContent(bool anim = true)
	{
		// For example, 80 coins after 100 shown gives -20, which takes the shake branch.
		int diff = ManagerGame.Instance.Player.Coins - _coinsLast;
		
		Text_Coins.text = string.Format("{0}", ManagerGame.Instance.Player.Coins);
		_coinsLast = ManagerGame.Instance.Player.Coins;
				
		GO_Content.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		
		if (anim == false)
		{
			return;
		}
		
		// Stopping both objects also ends a shake halfway, since its later stages are attached to
		// GO_Icon.
		iTween.Stop(GO_Icon);
		iTween.Stop(GO_Content);
		// A shake stopped here no longer turns the text back to white, so it is done here.
		Text_Coins.color = new Color(1f, 1f, 1f);
		
		if (0 < diff)
		{
			iTween.ValueTo(GO_Icon, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.2f,
				"easetype", iTween.EaseType.linear,
				"onupdate", (Action<float>)( newValue =>
				{		
					// The icon scales from 1 to 1.4 over 0.2 seconds and back over another 0.2
					// seconds.
					float scale = 1f + 0.4f * newValue;
					GO_Icon.transform.localScale = new Vector3(scale, scale, scale);
				}),
				"onComplete", (Action)( () =>
				{
					iTween.ValueTo(GO_Icon, iTween.Hash(
						"from", 1f,
						"to", 0f,
						"time", 0.2f,
						"easetype", iTween.EaseType.linear,
						"onupdate", (Action<float>)( newValue =>
						{		
							float scale = 1f + 0.4f * newValue;
							GO_Icon.transform.localScale = new Vector3(scale, scale, scale);
						}),
						"onComplete", (Action)( () =>
						{
						})
					));
				})
			));
		}
		else
		{
			Text_Coins.color = new Color(1f, 0f, 0f);
			
			iTween.ValueTo(GO_Content, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.08f,
				"easetype", iTween.EaseType.linear,
				"onupdate", (Action<float>)( newValue =>
				{		
					float eulerAngle = 10f * newValue;
					GO_Content.transform.eulerAngles = new Vector3(eulerAngle, eulerAngle, eulerAngle);
				}),
				"onComplete", (Action)( () =>
				{
					// The second and third stages swing the content from 10 to -10 degrees and
					// back to 0 on all three axes, each taking 0.08 seconds, and the last one
					// turns the text white again.
					iTween.ValueTo(GO_Icon, iTween.Hash(
						"from", 0f,
						"to", 1f,
						"time", 0.08f,
						"easetype", iTween.EaseType.linear,
						"onupdate", (Action<float>)( newValue =>
						{		
							float eulerAngle = 10f - 20f * newValue;
							GO_Content.transform.eulerAngles = new Vector3(eulerAngle, eulerAngle, eulerAngle);
						}),
						"onComplete", (Action)( () =>
						{
							iTween.ValueTo(GO_Icon, iTween.Hash(
								"from", 1f,
								"to", 0f,
								"time", 0.08f,
								"easetype", iTween.EaseType.linear,
								"onupdate", (Action<float>)( newValue =>
								{		
									float eulerAngle = - 10f  * newValue;
									GO_Content.transform.eulerAngles = new Vector3(eulerAngle, eulerAngle, eulerAngle);
								}),
								"onComplete", (Action)( () =>
								{
									Text_Coins.color = new Color(1f, 1f, 1f);
								})
							));
						})
					));
				})
			));
		}
	}
}
