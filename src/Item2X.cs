/*
 * Shows a short floating effect at a position. The object moves by (diffX, diffY) while fading out
 * and growing over time seconds, and it switches itself off at the end so it can be reused.
 */
using UnityEngine;

public class Item2X : MonoBehaviour
{
    public SpriteRenderer sprite;

    public float diffX;
    public float diffY;
    public float time;

	public void Activate(Vector3 position)
    {
        gameObject.SetActive(true);
        transform.position = position;
        sprite.color = new Color(1, 1, 1, 1);

        // The move and the fade each run over time seconds, so they finish together.
        iTween.MoveTo(gameObject, iTween.Hash("x", position.x + diffX, "y", position.y + diffY, "time", time,
            "onComplete", (System.Action)(() => { }) ) );

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", time, "easetype", iTween.EaseType.linear,
                "onupdate", (System.Action<float>)((float newValue) =>
                {
                    sprite.color = new Color(1,1,1,newValue);

                    // Scale grows as alpha drops. At alpha 0.5 the scale is 1 + 0.5 × 0.8 = 1.4,
                    // reaching 1.8 at the end.
                    newValue = 1 + ((1-newValue) * 0.8f);
                    transform.localScale = new Vector3(newValue, newValue, 1);
                }),
                "onComplete", (System.Action)(() =>
                {
                    gameObject.SetActive(false);
                })
                ));
	}
}
