// Part of the Unity stand-in: input, audio, physics and Android bridges. No device is present: they keep their state and answer "none".
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The pointer (mouse button 0) is the one the start presses and releases (PlayerLoopStandIn.Pointer); each frame
    // reports it as Unity does: held, pressed this frame, released this frame.
    public static class Input
    {
        internal static Vector3 s_Position;
        internal static bool s_Pressing, s_Held, s_Down, s_Up;

        internal static void NextFrame() { s_Down = s_Pressing && !s_Held; s_Up = !s_Pressing && s_Held; s_Held = s_Pressing; }

        public static Vector3 mousePosition { get { return s_Position; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        /// <summary>
        /// An axis gives 0 here whatever its name, unlike Unity, which throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get { return m_Playing && (object)clip != null; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return (object)hit.collider != null; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // a collider of no known shape (a blank one) is a unit box
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        // the ray against the collider's world bounds (slab test)
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Bounds b = bounds;
            // near starts at 0, so a ray that starts inside the bounds hits at distance 0, at its
            // own origin; Unity's Collider.Raycast does not report a collider that the ray starts
            // inside.
            float near = 0f, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Mathf.Abs(d) < 1e-6f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }
    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        /// <summary>
        /// These bounds are always a zero-size box at the transform position, whatever the shape,
        /// size or offset, while Unity's bounds enclose the collider's shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass { get; set; }
        public bool useGravity { get; set; } = true;
    }


    public static class Physics2D
    {
        /// <summary>
        /// Both overloads give an empty hit, which converts to false, while Unity casts against the
        /// 2D colliders in the scene.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return default(RaycastHit2D); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return default(RaycastHit2D); }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// No Java class is ever reached: the calls do nothing, and the generic calls and field
        /// reads give default(T).
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
