/*
 * Forwards animation event names to the callBackAnimEvent delegate, sets triggers on the assigned
 * Animator, and hides its own GameObject when an animation event calls for it.
 */
using System;
using UnityEngine;

public class AnimationBaseTrigger : MonoBehaviour
{

	[SerializeField] Animator animator;

	public Action<string> callBackAnimEvent;

	public void Trigger_Animation(string animEvent)
	{
		if (callBackAnimEvent != null)
		{
			callBackAnimEvent(animEvent);
		}
	}
	public void PlayAnimation(string animTrigger)
	{
		animator.SetTrigger(animTrigger);
	}
	public void AnimationEvent_Deactivate()
	{
		gameObject.SetActive(false);
	}
}
