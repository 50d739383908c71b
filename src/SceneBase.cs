/*
 * Base for panels: it holds a scene ID and shows or hides its own GameObject.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{

    public AppScene sceneID;


    public void Activate ()
    {
        gameObject.SetActive(true);
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }

}
