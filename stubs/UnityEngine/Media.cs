// Stand-in for Unity's audio, animation, physics, camera and renderers (engine stand-in, not the real engine):
// nothing is drawn or simulated, raycasts hit nothing, rigidbodies do not fall, triggers are not raised,
// Animator calls are recorded, AudioSource.PlayDelayed counts as playing for the clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_Start = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        float Elapsed => (Time.realtimeSinceStartup - m_Start) * Mathf.Abs(pitch);

        /// <summary>From Play until the clip's length has passed (a looping clip until Stop).</summary>
        public bool isPlaying => m_Start >= 0f && clip != null && isActiveAndEnabled
            && Time.realtimeSinceStartup >= m_Start && (loop ? clip.length > 0f : Elapsed < clip.length);

        public void PlayDelayed(float delay)
        {
            m_Start = Time.realtimeSinceStartup + delay;
        }

        public void Stop()
        {
            m_Start = -1f;
        }
    }

    /// <summary>Records its calls (m_Calls, e.g. "SetTrigger isMove").</summary>
    public class Animator : Behaviour
    {
        internal readonly List<string> m_Calls = new List<string>();

        public void SetTrigger(string name) => m_Calls.Add("SetTrigger " + name);
    }

    /// <summary>Holds its fields; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Collision
    {
    }

    public class Collision2D
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>No physics world: every query hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    /// <summary>Screen and world coincide (a plain identity mapping).</summary>
    public sealed class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material material
        {
            get => m_Material ?? (m_Material = new Material((Shader)null));
            set => m_Material = value;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
    }
}
