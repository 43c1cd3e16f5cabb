// Stand-in for the Unity engine, not Unity's own code: sound, particles, renderers, sprites and the
// camera. Nothing is drawn or heard; each keeps its state (playing, muted, enabled, positions).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool mute;
        bool playing;
        public void Play() => playing = true;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public void Play() => playing = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    /// <summary>Art is a blank placeholder with a name.</summary>
    public class Sprite : Object { }

    public class RectTransform : Component
    {
        public Rect rect;
        public Vector2 offsetMin, offsetMax;
    }

    /// <summary>Orthographic: orthographicSize is half the height of the view in world units.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }
}
