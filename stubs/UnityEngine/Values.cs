// Stand-in for the Unity engine (UnityEngine): its value types, with the members that the game's
// scripts call.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Here identity is a struct with no fields at all, unlike Unity, where identity has w = 1
        /// and x, y and z at 0.
        /// </summary>
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        internal Vector3 center;
        public Vector3 size;
    }

    public struct Ray
    {
        internal Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct Touch
    {
        public Vector3 position;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
