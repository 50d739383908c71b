using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating "+coins" text over a hit enemy: it rises by diffY while fading out over time seconds,
/// then hides until the next Activate reuses it.
/// </summary>
public class ItemCoinsText : MonoBehaviour
{
    public Text Text_Coins;

    public float diffY = 1f;
    public float time = 1f;

    public void Activate(Vector3 position, string text)
    {
        iTween.Stop(gameObject);
        gameObject.SetActive(true);
        transform.position = position;
        Text_Coins.text = text;
        // Reset to opaque, since the previous run ended transparent.
        Text_Coins.color = new Color(1, 1, 1, 1);

        iTween.MoveTo(gameObject, iTween.Hash("x", position.x, "y", position.y + diffY, "time", time,
            "onComplete", (System.Action)(() => { }) ) );

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", time, "easetype", iTween.EaseType.linear,
                "onupdate", (System.Action<float>)((float newValue) =>
                {
                    Text_Coins.color = new Color(1, 1, 1, newValue);
                }),
                "onComplete", (System.Action)(() =>
                {
                    gameObject.SetActive(false);
                })
                ));
    }
}
