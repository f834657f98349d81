// Stand-in for Unity 4's Input: touches, keys and the accelerometer are what the player
// (the example) sets for the frame. No keyboard axes: GetAxis answers 0 and GetKey false.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }
    }

    public static class Input
    {
        private static Touch[] _touches = new Touch[0];
        private static KeyCode _keyDown = KeyCode.None;
        private static Vector3 _acceleration;

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static Vector3 acceleration { get { return _acceleration; } }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == _keyDown; }
        public static bool GetKey(string name) { return false; }
        public static float GetAxis(string axisName) { return 0; }

        // Lo que el jugador (el ejemplo) pone para el frame siguiente
        public static void setTouches(params Touch[] touches)
        {
            _touches = touches;
        }

        public static void setKeyDown(KeyCode key) { _keyDown = key; }
        public static void setAcceleration(Vector3 value) { _acceleration = value; }
    }
}
