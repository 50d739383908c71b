/*
 * Holds match settings in a singleton: the first instance to wake becomes Instance, and any later
 * copy destroys its own GameObject.
 */
using UnityEngine;

public class GameParams : MonoBehaviour
{
    public static GameParams Instance
    {
        get { return instance; }
    }
    private static GameParams instance = null;

    public bool usingParams;
    public string locationID;
    public Chars playerCharID;
    public Wands playerWandID;
    public Spells playerSpellID;
    public Chars enemyCharID;

    private void Awake()
    {
        // If Awake runs again on the same object, that object is kept.
        if(instance!=null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }
}
