/*
 * Holds static screen and scene sizes computed once from the main camera, plus fixed layout tuning
 * values.
 */
using UnityEngine;

public class ManagerParams : MonoBehaviour
{
    #region Screen

    public static float ScreenWidth;
    public static float ScreenHeight;
    public static float CameraHalfHeight;
    public static float CameraHalfWidth;
    #endregion

    public static float Char_Scale = 1f;
    public static float YValue = -5.313f;
    public static float SceneWidth = 12.42f;
    public static float HeadShootBonus = 3f;


    public static float ChestPlaceUnderTower = 1.6f;
    public static float ChestScaleUnderTower = 0.3f;
    public static float ChestScaleOnLevelLine = 10f;

    void Awake()
    {
        Init();
    }

    public static bool done = false;
    /// <summary>
    /// The static done flag makes later calls, from other instances or scenes, return at once.
    /// Camera.main must exist on the first call.
    /// </summary>
    public static void Init()
    {
        if (done)
        {
            return;
        }

        done = true;

        CameraHalfHeight = Camera.main.orthographicSize;
        // With orthographic size 5 on a 1080×1920 screen: half width 2.8125, ScreenWidth 562.5,
        // ScreenHeight 1000.
        CameraHalfWidth = CameraHalfHeight * Screen.width / Screen.height;
        ScreenWidth = CameraHalfWidth * 100 * 2;
        ScreenHeight = CameraHalfHeight * 100 * 2;


        float aspect = (float)Screen.width/ (float)Screen.height;

        // A 1080×1920 screen has aspect 0.5625, which falls between 0.55 and 0.6 and gives 0.5.
        // Narrower screens get 0, and screens wider than 0.6 get 1.
        if( aspect < 0.55f )
        {
            CanvasScale = 0f;
        }
        else if( 0.6f < aspect )
        {
            CanvasScale = 1f;
        }
        else
        {
            CanvasScale = 0.5f;
        }
    }
    public static float CanvasScale;

}
