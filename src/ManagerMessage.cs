/*
 * On-screen debug log plus timing helpers. The first ManagerMessage to wake becomes the static
 * instance, and any later copy destroys its GameObject. Awake hides the log panel and offers the
 * Show button only when enableMessaging is set, and Button_Click swaps panel and buttons. Message,
 * Warning and Error add a RowMessage row under GO_ContainerRow, tinted by type, and do nothing
 * when there is no instance or messaging is off. The TimeStamp methods work in start/stop pairs
 * that share static millisecond timestamps.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerMessage : MonoBehaviour
{

    private static ManagerMessage instance = null;
    public static ManagerMessage Instance
    {
        get
        {
            return instance;
        }
    }

    public bool enableMessaging;
    public GameObject prefabMessageRow;
    public Transform GO_ContainerRow;
    public GameObject Panel_Message;
    public GameObject Panel_FrameRate;

    public Button Button_Show;
    public Button Button_Hide;

    public string messageLog = "";

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // The panel starts hidden either way; the flag only decides whether the Show button is
        // offered.
        if(enableMessaging)
        {
            Panel_Message.SetActive(false);
            Button_Show.gameObject.SetActive(true);
            Button_Hide.gameObject.SetActive(false);
        }
        else
        {
            Panel_Message.SetActive(false);
            Button_Show.gameObject.SetActive(false);
            Button_Hide.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Meant to be wired to both buttons with the clicked button passed in; any other button
    /// changes nothing.
    /// </summary>
    public void Button_Click(Button button)
    {
        if (button == Button_Show)
        {
            Button_Show.gameObject.SetActive(false);
            Button_Hide.gameObject.SetActive(true);
            Panel_Message.gameObject.SetActive(true);
        }
        else if (button == Button_Hide)
        {
            Button_Show.gameObject.SetActive(true);
            Button_Hide.gameObject.SetActive(false);
            Panel_Message.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the ItemTest prefab from a Resources folder and places a copy at the given world
    /// position as a marker. Each call spawns a new object.
    /// </summary>
    public static void CreateDotAt( Vector3 position )
    {
        GameObject go = Resources.Load<GameObject>("ItemTest");
        GameObject t = Instantiate(go);
        t.transform.position = position;
    }
   

    public static double timeRelease;
    public static double timeHitMiss;
    public static double timeEnemyShootHit;
    public static double timeRun;

    /// <summary>
    /// Start stamp for the touch-to-release pair; TimeStamp_Release measures from timeRelease.
    /// </summary>
    public static void TimeStamp_Touch()
    {
        timeRelease = Common.TimeCurrentMiliseconds();
    }
    public static void TimeStamp_Release()
    {
        // The elapsed milliseconds are divided by 1000.0, so 1500 ms gives 1.5 seconds.
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeRelease) / 1000.0;
    }

    /// <summary>
    /// Shoot sets timeHitMiss, which Hit, HitWall and Miss all measure from. A second Shoot before
    /// any of them restarts the interval.
    /// </summary>
    public static void TimeStamp_Shoot()
    {
        timeHitMiss = Common.TimeCurrentMiliseconds();
    }
    public static void TimeStamp_Hit()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeHitMiss) / 1000.0;
    }
    public static void TimeStamp_HitWall()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeHitMiss) / 1000.0;
    }
    public static void TimeStamp_Miss()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeHitMiss) / 1000.0;
    }

    /// <summary>
    /// ShootEnemy starts the interval read by HitChar and HitCharByLight. RunStart and RunEnd pair
    /// up the same way through timeRun.
    /// </summary>
    public static void TimeStamp_ShootEnemy()
    {
        timeEnemyShootHit = Common.TimeCurrentMiliseconds();
    }
    public static void TimeStamp_HitChar()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeEnemyShootHit) / 1000.0;
    }

    public static void TimeStamp_HitCharByLight()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeEnemyShootHit) / 1000.0;
    }

    public static void TimeStamp_RunStart()
    {
        timeRun = Common.TimeCurrentMiliseconds();
    }
    public static void TimeStamp_RunEnd()
    {
        double timePassed_sec = Common.SecondsElapsedMiliseconds(timeRun) / 1000.0;
    }

    public static void MessageTimes( string message )
    {
    }

    /// <summary>
    /// Message, Warning and Error differ only in the Message_Type passed to the row, and
    /// prefabMessageRow must carry a RowMessage component.
    /// </summary>
    public static void Message(string message)
    {
        if (instance == null)
        {
            return;
        }
        if (!instance.enableMessaging)
        {
            return;
        }
        GameObject go = Instantiate(instance.prefabMessageRow, instance.GO_ContainerRow);
        RowMessage rm = go.GetComponent<RowMessage>();
        rm.SetMessage(message, Message_Type.MESSAGE);
    }

    public static void Warning(string message)
    {
        if (instance == null)
        {
            return;
        }
        if (!instance.enableMessaging)
        {
            return;
        }
        GameObject go = Instantiate(instance.prefabMessageRow, instance.GO_ContainerRow);
        RowMessage rm = go.GetComponent<RowMessage>();
        rm.SetMessage( message, Message_Type.WARNING);
    }

    public static void Error(string message)
    {
        if (instance == null)
        {
            return;
        }
        if (!instance.enableMessaging)
        {
            return;
        }
        GameObject go = Instantiate(instance.prefabMessageRow, instance.GO_ContainerRow);
        RowMessage rm = go.GetComponent<RowMessage>();
        rm.SetMessage(message, Message_Type.ERROR);
    }

}
