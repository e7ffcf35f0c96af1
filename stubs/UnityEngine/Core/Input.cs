// Stand-in for Unity's Input, Gyroscope, Compass, KeyCode and touches, plain: no device (no touch,
// no mouse button). The host may feed a
// key press with Input.SetKeyDown(key): GetKeyDown/GetKey see it until the end of the next frame,
// GetKeyUp during the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static readonly Gyroscope s_gyro = new Gyroscope();
        private static readonly Compass s_compass = new Compass();

        public static bool GetKey(KeyCode k) { return s_down.Contains(k); }

        public static bool GetKeyDown(KeyCode k) { return s_down.Contains(k); }

        public static bool GetKeyUp(KeyCode k) { return s_up.Contains(k); }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static Gyroscope gyro { get { return s_gyro; } }

        public static Compass compass { get { return s_compass; } }

        /// <summary>Host hook: the key is pressed for the next frame (e.g. Escape, Android's back key).</summary>
        public static void SetKeyDown(KeyCode k)
        {
            s_down.Add(k);
        }

        internal static void EndFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_down);
            s_down.Clear();
        }

        internal static void Clear()
        {
            s_down.Clear();
            s_up.Clear();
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
