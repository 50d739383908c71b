/*
 * Shows a row of point sprites: SetSize activates the object, makes the first count points opaque
 * and the rest transparent, and Hide deactivates it.
 */
using UnityEngine;

public class WandTarget : MonoBehaviour
{
    public SpriteRenderer[] arrayPoints;
    public float distanceFromTop;

    // Use this for initialization
    void Start()
    {

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetSize(int count)
    {
        gameObject.SetActive(true);

        for (int i = 0; i < arrayPoints.Length; i++)
        {
            Color color = arrayPoints[i].color;

            // For example, count 2 with four points shows points 0 and 1, and any count above the
            // length shows all.
            if (i < count)
            {
                arrayPoints[i].color = new Color(color.r, color.g, color.b, 1.0f);
            }
            else
            {
                arrayPoints[i].color = new Color(color.r, color.g, color.b, 0.0f);
            }
        }
    }
}
