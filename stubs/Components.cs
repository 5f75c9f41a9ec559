// Stand-in for the Unity engine: colliders, renderers, animation, audio, cameras and textures; they keep state only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    /// <summary>An axis-aligned box at the world position plus offset; rotation and scale are ignored.</summary>
    public class BoxCollider2D : Collider2D
    {
        internal int id;
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal Rect WorldBox()
        {
            var p = transform.position;
            return new Rect(p.x + offset.x - size.x / 2f, p.y + offset.y - size.y / 2f, size.x, size.y);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool ignoreListenerPause { get; set; }

        /// <summary>
        /// isPlaying stays true until Pause or Stop; in Unity it also turns false when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        /// <summary>
        /// Setting this pauses no AudioSource here, unlike Unity, where it pauses every source
        /// whose ignoreListenerPause is false.
        /// </summary>
        public static bool pause { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Canvas : Behaviour { }

    public class Texture2D : Object
    {
        readonly Color32[] pixels;

        internal Texture2D(int width, int height, Color32[] pixels)
        {
            this.width = width;
            this.height = height;
            this.pixels = pixels;
        }

        public int width { get; }
        public int height { get; }

        /// <summary>y counts from the bottom row.</summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
    }

    public struct Touch { }
}
