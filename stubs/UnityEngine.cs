// Plain stand-in of the Unity engine: only the members the project's code and the start call.
// No physics, rendering or rotation maths; the host (the start) sets positions, bounds and contacts
// and sends the messages Unity would send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Here this is only a null check; Unity's conversion also gives false for an object that
        /// has been destroyed.
        /// </summary>
        public static implicit operator bool(Object obj) => obj != null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        // Calls the named method, public or private, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped quietly, unlike Unity, whose default
            // options log an error when no component receives the message.
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine through at once: there are no frames to wait for.
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values such as WaitForFixedUpdate are ignored and nothing is returned; Unity
            // resumes a coroutine across frames and returns a Coroutine.
            while (routine.MoveNext())
            {
            }
        }
    }

    public class WaitForFixedUpdate
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: moving a parent leaves its children where they are, unlike Unity, where
        /// children follow their parent.
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// Stored on its own and tied to no rotation; in Unity right comes from the rotation, and
        /// setting it rotates the transform.
        /// </summary>
        public Vector3 right = Vector3.right;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Matrix4x4 localToWorldMatrix => Matrix4x4.Translate(position);

        public Vector3 TransformPoint(Vector3 point) => point + position;

        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Matrix4x4
    {
        // Translation only: transforms here carry no rotation or scale.
        private Vector3 translation;

        public static Matrix4x4 identity => default;

        public static Matrix4x4 Translate(Vector3 vector) => new Matrix4x4 { translation = vector };

        public Vector3 MultiplyPoint(Vector3 point) => point + translation;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;

        public void Encapsulate(Bounds bounds)
        {
            Vector3 newMin = Vector3.Min(min, bounds.min);
            Vector3 newMax = Vector3.Max(max, bounds.max);
            center = (newMin + newMax) / 2;
            size = newMax - newMin;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue => new Color(0, 0, 1);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Sign(float f) => f >= 0 ? 1 : -1;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp((value - a) / (b - a), 0, 1) : 0;

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
    }

    public class ParticleSystem : Component
    {
        private Vector3 shapePosition;
        private Vector3 shapeScale = new Vector3(1, 1, 1);

        public bool isEmitting { get; private set; }

        public ShapeModule shape => new ShapeModule(this);

        public void Play() => isEmitting = true;

        public void Stop() => isEmitting = false;

        // A view on the system: reads and writes go to the system's own values, as in Unity.
        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Vector3 position
            {
                get => system.shapePosition;
                set => system.shapePosition = value;
            }

            public Vector3 scale
            {
                get => system.shapeScale;
                set => system.shapeScale = value;
            }
        }
    }

    /// <summary>
    /// Unity computes a collider's bounds from its shape and transform and offers no setter; here
    /// the host writes them.
    /// </summary>
    public class Collider : Component
    {
        // World-space box, set by the host.
        public Bounds bounds;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public readonly Collider collider;
        public readonly ContactPoint[] contacts;

        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        private static readonly string[] builtinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in names are known, so a layer defined in a project gives -1 here, where
        /// Unity returns its index.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtinLayers, layerName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The renderer's stand-in: writes each shape, in world space, to the console.
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawSphere(Vector3 center, float radius) =>
            Console.WriteLine($"Gizmo sphere {matrix.MultiplyPoint(center)} radius {radius:F2} {color}");

        public static void DrawCube(Vector3 center, Vector3 size) =>
            Console.WriteLine($"Gizmo cube {matrix.MultiplyPoint(center)} size {size} {color}");
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json fills public fields and properties here; Unity's JsonUtility also fills
        /// private fields marked SerializeField and leaves properties alone.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
