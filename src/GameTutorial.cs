/*
 * Runs the tutorial overlay. Everything sits under one CanvasGroup whose alpha is tweened with
 * iTween. SetStage picks which messages are visible and fades the group in or out. -2 hides fast,
 * -1 hides normally, 1 shows the finger animation with the tap-and-hold message, 2 shows try
 * again, and 3 shows good job. Other values do nothing. Awake calls stage -1, so the overlay
 * starts hidden.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour
{
    public CanvasGroup CG_Main;


    public Animator Anim_FingerContent;
    public CanvasGroup CG_FingerContent;

    public CanvasGroup Message_TAPHOLD;
    public CanvasGroup Message_TryAgain;
    public CanvasGroup Message_GoodJob;

	// Use this for initialization
	void Awake () {
        // The group fades from alpha 1, so a visible overlay may show for 0.4 s at startup.
        SetStage(-1);
	}
	

    public void SetStage( int stage)
    {
        if( stage == -2 )
        {
            // hide
            iTween.Stop(this.gameObject);
            // The same as stage -1 but over 0.1 s instead of 0.4 s. Both fade from 1 regardless of
            // the current alpha, so a hidden overlay briefly jumps back to full alpha.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.1f, "easetype", iTween.EaseType.linear,
                "onupdate", (System.Action<float>)((float newValue) =>
                {
                    CG_Main.alpha = newValue;
                }),
                "onComplete", (System.Action)(() =>
                {
                    // Children are switched off only after the fade ends, so they stay visible
                    // while fading.
                    CG_FingerContent.gameObject.SetActive(false);
                    Message_TAPHOLD.gameObject.SetActive(false);
                    Message_TryAgain.gameObject.SetActive(false);
                    Message_GoodJob.gameObject.SetActive(false);
                })
                ));
        }
        else if( stage == -1 )
        {
			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.4f, "easetype", iTween.EaseType.linear,
				"onupdate", (System.Action<float>)((float newValue) =>
				{
					CG_Main.alpha = newValue;
				}),
				"onComplete", (System.Action)(() =>
                {
                    CG_FingerContent.gameObject.SetActive(false);
                    Message_TAPHOLD.gameObject.SetActive(false);
                    Message_TryAgain.gameObject.SetActive(false);
                    Message_GoodJob.gameObject.SetActive(false);
                })
				));
		}
        else if( stage == 1 )
        {
            // first animation
            CG_Main.alpha = 0.0f;

            Anim_FingerContent.gameObject.SetActive( true );
            Message_TAPHOLD.gameObject.SetActive( true );
            Message_TryAgain.gameObject.SetActive( false );
            Message_GoodJob.gameObject.SetActive( false );

            iTween.Stop(this.gameObject);
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "easetype", iTween.EaseType.linear,
                "onupdate", (System.Action<float>)((float newValue) =>
                {
                    CG_Main.alpha = newValue;
                }),
                "onComplete", (System.Action)(() =>
                {
                    
                })
                ));
        }
        else if (stage == 2)
        {
            // try again
            CG_Main.alpha = 0.0f;

            // The finger animation object is switched off, so only the try-again message appears.
            Anim_FingerContent.gameObject.SetActive(false);
         
            Message_TAPHOLD.gameObject.SetActive(false);
			Message_TryAgain.gameObject.SetActive(true);
			Message_GoodJob.gameObject.SetActive(false);

			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "easetype", iTween.EaseType.linear,
				"onupdate", (System.Action<float>)((float newValue) =>
				{
					CG_Main.alpha = newValue;
				}),
				"onComplete", (System.Action)(() =>
				{

				})
				));
		}
        else if (stage == 3)
        {
			// The same fade-in as the other stages, but only the good-job message is shown.
			CG_Main.alpha = 0.0f;

			Anim_FingerContent.gameObject.SetActive(false);

			Message_TAPHOLD.gameObject.SetActive(false);
			Message_TryAgain.gameObject.SetActive(false);
			Message_GoodJob.gameObject.SetActive(true);

			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "easetype", iTween.EaseType.linear,
				"onupdate", (System.Action<float>)((float newValue) =>
				{
					CG_Main.alpha = newValue;
				}),
				"onComplete", (System.Action)(() =>
				{

				})
				));
		}
    }
}
