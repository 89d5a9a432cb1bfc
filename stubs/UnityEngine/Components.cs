// Stand-in for Unity's built-in components: colliders, sprites, audio, the camera and UI text.
// Nothing is drawn or heard; Engine.Screen prints them instead.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box in the object's local space, scaled and turned with it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>Plays for clipLength seconds, the length of the clip a real source would hold.</summary>
    public class AudioSource : Component
    {
        public float volume = 1;
        public bool playOnAwake = true;
        public float clipLength = 1;
        float startedAt = float.NegativeInfinity;

        public void Play() => startedAt = Time.time;
        public bool isPlaying => Time.time < startedAt + clipLength;
    }

    public class Camera : Component
    {
        public Color backgroundColor = Color.black;

        /// <summary>The camera of the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Debug
    {
        /// <summary>Draws in the editor's scene view only, so nothing shows here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Pellet names this namespace; nothing in it is called.</summary>
    public static class SceneManager { }
}
