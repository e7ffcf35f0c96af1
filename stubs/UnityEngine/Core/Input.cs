// Stand-in for Unity's Input, Gyroscope, Compass, KeyCode and touches, plain: no device (no touch).
// The host may feed a key press with Input.SetKeyDown(key): GetKeyDown/GetKey see it until the end
// of the next frame, GetKeyUp during the frame after. It may press, move and release the mouse
// button 0 at a screen position (PressMouse, MoveMouse, ReleaseMouse): GetMouseButtonDown and
// GetMouseButtonUp see it during the next frame, GetMouseButton from the press to the release.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static readonly Gyroscope s_gyro = new Gyroscope();
        private static readonly Compass s_compass = new Compass();
        private static Vector3 s_mousePosition;
        private static bool s_mouse, s_mouseDown, s_mouseUp;

        public static bool GetKey(KeyCode k) { return s_down.Contains(k); }

        public static bool GetKeyDown(KeyCode k) { return s_down.Contains(k); }

        public static bool GetKeyUp(KeyCode k) { return s_up.Contains(k); }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

        public static Vector3 mousePosition { get { return s_mousePosition; } }

        public static bool GetMouseButton(int button) { return button == 0 && s_mouse; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

        public static Gyroscope gyro { get { return s_gyro; } }

        public static Compass compass { get { return s_compass; } }

        /// <summary>Host hook: the key is pressed for the next frame (e.g. Escape, Android's back key).</summary>
        public static void SetKeyDown(KeyCode k)
        {
            s_down.Add(k);
        }

        /// <summary>Host hook: the mouse button 0 goes down at this screen position (pixels) for the next frame.</summary>
        public static void PressMouse(Vector3 position)
        {
            s_mousePosition = position;
            s_mouse = s_mouseDown = true;
        }

        /// <summary>Host hook: the mouse moves to this screen position.</summary>
        public static void MoveMouse(Vector3 position)
        {
            s_mousePosition = position;
        }

        /// <summary>Host hook: the mouse button 0 goes up for the next frame.</summary>
        public static void ReleaseMouse()
        {
            s_mouse = false;
            s_mouseUp = true;
        }

        internal static void EndFrame()
        {
            s_mouseDown = s_mouseUp = false;
            s_up.Clear();
            s_up.UnionWith(s_down);
            s_down.Clear();
        }

        internal static void Clear()
        {
            s_down.Clear();
            s_up.Clear();
            s_mouse = s_mouseDown = s_mouseUp = false;
            s_mousePosition = Vector3.zero;
            s_gyro.enabled = false;
            s_compass.enabled = false;
        }
    }

    public class Gyroscope
    {
        internal Gyroscope() { }

        public bool enabled { get; set; }
    }

    public class Compass
    {
        internal Compass() { }

        public bool enabled { get; set; }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
    }

    public enum KeyCode
    {
        Space = 32,
        M = 109,
        S = 115,
        T = 116,
        Escape = 27,
        LeftShift = 304
    }
}
