// Stand-in for Unity's built-in components (renderers, camera, audio, 2D physics bodies and colliders):
// plain state holders. Nothing is drawn, heard or simulated; the host moves bodies and delivers collisions.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        [field: NonSerialized] public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public void SetVertexCount(int count) => Array.Resize(ref m_Positions, count);
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    /// <summary>An orthographic camera at the origin showing orthographicSize units above and below the centre.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = orthographicSize * 2f / Screen.height;
            return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing; isPlaying is true while the clip would still be running (never for a null clip).</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying => _playing && clip != null && Time.realtimeSinceStartup >= _startedAt
                                 && (loop || Time.realtimeSinceStartup < _startedAt + clip.length);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _startedAt = Time.realtimeSinceStartup + delay;
        }

        public void Stop() => _playing = false;
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>A body of mass 1 without a physics engine: position and rotation are its transform's; forces change velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;

        public void MoveRotation(float angle) => rotation = angle;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    /// <summary>A contact, made by the host when it delivers OnCollisionEnter2D/Exit2D.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
            rigidbody = other.GetComponent<Rigidbody2D>();
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
    }

    /// <summary>No physics world: casts find nothing.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) => new RaycastHit2D();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D();
    }
}
