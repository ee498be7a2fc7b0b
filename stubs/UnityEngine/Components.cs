// Stand-in for the Unity engine's built-in components and assets (not Unity's code): plain state
// only, as there is no physics, renderer or audio device here.
namespace UnityEngine
{
    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshRenderer : Behaviour { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = value < 0 ? 0 : value > 1 ? 1 : value; }
        /// <summary>Sizes are not modelled here.</summary>
        public void SetNativeSize() { }
    }

    public class Slider : Component
    {
        public float value;
    }
}
