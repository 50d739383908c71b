// Stands in for the Unity scene "Editor" where the studio runs the data editor: ManagerEditor alone.
// Its jobs (SetData, then InitContent, which writes Assets/Resources/Data/Data.txt) have no caller
// in the game; the Player's `call` runs them. Built in code by Player.Run through
// EditorScene.Register().
using UnityEngine;

public static class EditorScene
{
    public static void Register()
    {
        EngineLoop.RegisterScene("Editor", () => new GameObject("ManagerEditor").AddComponent<ManagerEditor>());
    }
}
