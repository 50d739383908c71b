/*
 * Fades a CanvasGroup in or out over time. FadeIn and FadeOut only set the direction and restart a
 * countdown. Update then lowers that countdown each frame and turns the remaining share into an
 * alpha. SetAlpha clamps that alpha, activates or deactivates the panel, allows interaction only
 * at full opacity, and returns to IDLE at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAnimator : MonoBehaviour
{
    public FadeState fadeState;
    public CanvasGroup canvasGroup;

    public float fadeInTime;
    public float fadeOutTime;

    public float currentTimeTotal;
    public float currentTimeValue;

    public float fadeValue;
    
    private void Awake()
    {
        // Starts from an impossible alpha so that the SetAlpha(0) call below is not skipped by its
        // equality check and really hides the panel.
        this.fadeValue = -1;
        this.SetAlpha(0);
    }

    public void FadeIn(float speedScale = 1)
    {
        this.fadeState = FadeState.FADE_IN;
        // speedScale scales the duration, not the rate: fadeInTime 0.4 with speedScale 0.5 gives a
        // 0.2 s fade.
        this.currentTimeTotal = this.fadeInTime * speedScale;
        this.currentTimeValue = this.currentTimeTotal;
    }

    public void FadeOut(float speedScale = 1)
    {
        this.fadeState = FadeState.FADE_OUT;
        this.currentTimeTotal = this.fadeOutTime * speedScale;
        this.currentTimeValue = this.currentTimeTotal;
    }

    public void SetAlpha(float v)
    {
        // A repeated value skips all of the work below.
        if (this.fadeValue == v)
        {
            return;
        }

        if (0 < v)
        {
            if (!this.canvasGroup.gameObject.activeSelf)
            {
                this.canvasGroup.gameObject.SetActive(true);
            }
        }

        if (v <= 0)
        {
            v = 0;
            this.fadeState = FadeState.IDLE;
            // At zero the whole object is switched off, and the first value above zero switches it
            // back on.
            this.canvasGroup.gameObject.SetActive(false);
        }

        if (1 <= v)
        {
            v = 1;
            this.canvasGroup.interactable = true;
            this.fadeState = FadeState.IDLE;
        }

        this.fadeValue = v;
        this.canvasGroup.alpha = this.fadeValue;
        if (this.fadeValue < 1)
        {
            if (this.canvasGroup.interactable == true)
            {
                this.canvasGroup.interactable = false;
            }
        }
    }

    void Update()
    {
        switch (this.fadeState)
        {
            case FadeState.FADE_IN:
            {
                this.currentTimeValue -= Time.deltaTime;
                if (this.currentTimeValue < 0)
                {
                    this.currentTimeValue = 0;
                }

                // Remaining time maps to opacity; for example, with 0.5 s total and 0.1 s left,
                // alpha is 0.8. A zero fade time shows the panel at once.
                SetAlpha(1 - (this.currentTimeTotal > 0 ? this.currentTimeValue / this.currentTimeTotal : 0));
            }
                break;
            case FadeState.FADE_OUT:
            {
                this.currentTimeValue -= Time.deltaTime;
                if (this.currentTimeValue < 0)
                {
                    this.currentTimeValue = 0;
                }

                // A zero fade time hides the panel at once.
                SetAlpha(this.currentTimeTotal > 0 ? this.currentTimeValue / this.currentTimeTotal : 0);
            }
                break;
        }
    }
}
