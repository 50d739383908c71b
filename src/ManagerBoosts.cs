using UnityEngine;

/// <summary>
/// Ticks boost cooldowns every frame. Saves on focus loss, on pause and on quit, because a mobile
/// app can be killed after pausing without OnApplicationQuit.
/// </summary>
public class ManagerBoosts : MonoBehaviour {


    void Update()
    {
        // Обновление кд и доступности бустов все что связыно с этим тоже тут
        ManagerGame.Instance.Player.EnterFrame();
	}
    void OnApplicationFocus(bool isFocused)
    {
        if (!isFocused)
        {
            ManagerGame.Instance.Player.SaveBoostValues();
        }
    }
    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            ManagerGame.Instance.Player.SaveBoostValues();
        }
    }


    void OnApplicationQuit()
    {
        ManagerGame.Instance.Player.SaveBoostValues();
    }
}
