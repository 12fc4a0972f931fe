// Stand-in for the Unity engine, which is not rebuilt: only the types and members the plug-in uses.
// A Transform belongs to its GameObject, and a new one has the scale (1, 1, 1).
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // Named only by the plug-in's using aliases.
    public struct Vector2
    {
    }

    public static class Random
    {
    }

    public class GameObject
    {
        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public class Rigidbody2D : Component
    {
    }
}
