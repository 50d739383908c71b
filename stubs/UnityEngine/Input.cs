// Stand-in for UnityEngine.Input: one finger on the screen, put down, moved and lifted by the
// Player (`down`, `move`, `up`). Each frame reads it as a phone does: Began on the first frame it
// is down, then Moved or Stationary, and Ended on the frame after it is lifted; then no touch. As
// with Unity's simulateMouseWithTouches, the finger is also mouse button 0, so a tap (`click`) is a
// mouse click: GetMouseButtonDown(0) is true on its Began frame.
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
        static Vector2 finger;
        static bool fingerDown, pressed;
        static Touch? touch;

        public static int touchCount { get { return touch == null ? 0 : 1; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touch == null) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && touch != null && touch.Value.phase == TouchPhase.Began; }

        // The Player's finger, in screen pixels (0, 0 at the bottom left).
        public static void FingerDown(Vector2 position) { finger = position; fingerDown = pressed = true; }
        public static void FingerMove(Vector2 position) { finger = position; }
        public static void FingerUp() { fingerDown = false; }

        // At the start of every frame.
        internal static void NextFrame()
        {
            TouchPhase phase;
            if (pressed) phase = TouchPhase.Began;
            else if (touch == null || touch.Value.phase == TouchPhase.Ended) { touch = null; return; }
            else if (!fingerDown) phase = TouchPhase.Ended;
            else phase = finger == touch.Value.position ? TouchPhase.Stationary : TouchPhase.Moved;
            pressed = false;
            touch = new Touch { position = finger, phase = phase };
        }
    }
}
