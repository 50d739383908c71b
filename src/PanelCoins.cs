/*
 * Shows the player's coin total, counting the text to the new value and marking the change with an
 * icon pulse when coins rose or a red shake of the content otherwise. AnimateCoins records the
 * difference from the last shown value in _diff, and UpdateContent reads it to choose the effect,
 * so the two must run in that order. Awake keeps a single instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelCoins : MonoBehaviour
{
	public Text Text_Coins;

	public GameObject GO_Icon;
	public GameObject GO_Content;	

	private int _coinsLast;
	
	/// <summary>
	/// Coin change measured by the last AnimateCoins call, and read only by UpdateContent.
	/// </summary>
	private int _diff;
	
	public static PanelCoins Instance { get { return instance; } }
	private static PanelCoins instance = null;
	
	void Awake()
	{
		// Another copy destroys its own object and leaves the instance as it is.
		if ((instance != null) && (instance != this))
		{	
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void Start()
	{	
		// Start runs after the first OnEnable, so this overwrites whatever that first update
		// stored.
		_coinsLast = ManagerGame.Instance.Player.Coins;
	}

	private void OnEnable()
	{
		// On the first enable this runs before Start, while _coinsLast is still 0, so the text
		// counts up from 0.
		UpdateContent(false);
	}

	private void OnDisable()
	{
	}

	public void OnCoinsValueChanged(int value)
	{
		UpdateContent(false);
	}

	public void AnimateCoins(bool anim = true)
	{
		// For example, 120 coins after 100 shown gives 20.
		_diff = ManagerGame.Instance.Player.Coins - _coinsLast;

		if (anim == true)
		{
			int ini = _coinsLast;
			int fin = ManagerGame.Instance.Player.Coins;
		
			// The tween reports floats between ini and fin, and each one is cut to an int for the
			// text. easeInExpo keeps the number near the start value for most of the 0.4 seconds.
			iTween.ValueTo(Text_Coins.gameObject, iTween.Hash(
				"from", ini,
				"to", fin,
				"time", 0.4f,
				"easetype", iTween.EaseType.easeInExpo,
				"onupdate", (Action<float>)( newValue =>
				{
					Text_Coins.text = ((int) newValue).ToString();
				}),
				"onComplete", (Action)( () =>
				{
				})
			));
		}
		else
		{
			Text_Coins.text = ManagerGame.Instance.Player.Coins.ToString();
		}
		
		// Stored now rather than when the tween ends, so a call during a running count measures
		// from the final value.
		_coinsLast = ManagerGame.Instance.Player.Coins;
	}
	
	public void UpdateContent(bool anim = true)
	{
		// The text always animates, and anim only decides whether the pulse or shake also plays.
		AnimateCoins(true);
		
		GO_Content.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		if (anim == false)
		{
			return;
		}
		
		// Stopping first restarts the effect when coins change again mid-animation.
		iTween.Stop(GO_Icon);
		iTween.Stop(GO_Content);
		// A shake stopped here no longer turns the text back to white, so it is done here.
		Text_Coins.color = new Color(1f, 1f, 1f);
		
		// A difference of zero also takes the shake branch.
		if (0 < _diff)
		{
			iTween.ValueTo(GO_Icon, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.2f,
				"easetype", iTween.EaseType.linear,
				"onupdate", (Action<float>)( newValue =>
				{		
					float scale = 1f + 0.4f * newValue;
					GO_Icon.transform.localScale = new Vector3(scale, scale, scale);
				}),
				"onComplete", (Action)( () =>
				{					
					iTween.ValueTo(GO_Icon, iTween.Hash(
						"from", 1f,
						"to", 0f,
						"time", 0.1f,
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
					// This stage and the next are attached to GO_Icon but rotate GO_Content, so
					// stopping GO_Icon also ends them. The shake goes from 0 to 10 degrees, then
					// 10 to -10, then -10 back to 0, each taking 0.08 seconds.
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
