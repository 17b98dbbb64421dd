// Stand-in for Unity's audio, animation, physics, camera and renderers (engine stand-in, not the real engine):
// nothing is drawn or simulated, raycasts hit nothing, rigidbodies do not fall, triggers are not raised,
// Animator calls are recorded, AudioSource.Play counts as playing for the clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_Start = -1f;
        float m_PausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        float Elapsed => m_PausedAt >= 0f ? m_PausedAt : (Time.realtimeSinceStartup - m_Start) * Mathf.Abs(pitch);

        /// <summary>From Play until the clip's length has passed (a looping clip until Stop).</summary>
        public bool isPlaying => m_Start >= 0f && m_PausedAt < 0f && clip != null && isActiveAndEnabled
            && Time.realtimeSinceStartup >= m_Start && (loop ? clip.length > 0f : Elapsed < clip.length);

        public float time
        {
            get => clip == null || clip.length <= 0f || m_Start < 0f ? 0f : loop ? Mathf.Max(0f, Elapsed) % clip.length : Mathf.Min(Mathf.Max(0f, Elapsed), clip.length);
            set => m_Start = Time.realtimeSinceStartup - value;
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            m_Start = Time.realtimeSinceStartup + delay;
            m_PausedAt = -1f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Debug.Log("AudioSource.PlayOneShot " + (clip != null ? clip.name : "null"));

        public void Stop()
        {
            m_Start = -1f;
            m_PausedAt = -1f;
        }

        public void Pause()
        {
            if (m_Start >= 0f && m_PausedAt < 0f)
            {
                m_PausedAt = Elapsed;
            }
        }
    }

    /// <summary>Records its calls (m_Calls, e.g. "SetTrigger isMove") and parameters.</summary>
    public class Animator : Behaviour
    {
        internal readonly List<string> m_Calls = new List<string>();
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        void Set(string call, string name, object value)
        {
            m_Calls.Add(call + " " + name + (value is bool && call == "SetTrigger" ? "" : " " + value));
            m_Params[name] = value;
        }

        public void SetTrigger(string name) => Set("SetTrigger", name, true);
        public void SetBool(string name, bool value) => Set("SetBool", name, value);
        public void SetInteger(string name, int value) => Set("SetInteger", name, value);
        public void SetFloat(string name, float value) => Set("SetFloat", name, value);
        public void Play(string stateName) => m_Calls.Add("Play " + stateName);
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
        public bool isTrigger { get; set; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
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
        public float depth { get; set; }
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
    }

    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material material
        {
            get => m_Material ?? (m_Material = new Material((Shader)null));
            set => m_Material = value;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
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
