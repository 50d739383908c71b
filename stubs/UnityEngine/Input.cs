// Stand-in for UnityEngine.Input. There is no real input here: nothing is pressed and no finger
// touches the screen (the Player drives the game with `call` instead).
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button) { return false; }
    }
}
