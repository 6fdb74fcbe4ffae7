// Stand-in for the Unity engine: art, renderers, camera, audio and the animator. No rendering and no sound:
// art is a blank placeholder named after its path; components keep the values the code sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        internal byte[] data = new byte[0];
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format = TextureFormat.RGBA32;
        /// <summary>
        /// GetPixelBilinear always returns Color.clear and SetPixel stores nothing, unlike Unity,
        /// which reads and writes the texture's pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return Color.clear; }
        public void SetPixel(int x, int y, Color c) { }
        public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; return data.Length > 0; }
        /// <summary>
        /// This gives back the bytes passed to LoadImage unchanged, or a fixed eight-byte array
        /// when none were loaded, where Unity encodes the pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return data.Length > 0 ? data : new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }; }
        /// <summary>
        /// The result is the same bytes as EncodeToPNG, where Unity writes JPG data.
        /// </summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public bool Resize(int w, int h) { width = w; height = h; return true; }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) { return tex.LoadImage(data); }
        public static byte[] EncodeToPNG(Texture2D tex) { return tex.EncodeToPNG(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public sealed class Sprite : Object
    {
        internal string path;
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 pivot = new Vector2(50, 50);
        public float pixelsPerUnit = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
        /// <summary>
        /// pixelsPerUnit is dropped, so the sprite keeps 100, unlike Unity, which uses the given
        /// value.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();
        public Material sharedMaterial;
        /// <summary>
        /// A fixed one-unit box at the object's position is returned, whatever is drawn, where
        /// Unity measures the drawn shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public float startWidth = 0.1f, endWidth = 0.1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }
        public void SetPosition(int index, Vector3 p)
        {
            if (index >= points.Length) Array.Resize(ref points, index + 1);
            points[index] = p;
        }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] ps) { points = (Vector3[])ps.Clone(); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1;
        public TextAnchor anchor;
        public TextAnchor alignment;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateBounds() { }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem owner;
            public float duration { get { return owner.duration; } set { owner.duration = value; } }
            public bool loop { get { return owner.loop; } set { owner.loop = value; } }
            public float startLifetime { get { return owner.startLifetime; } set { owner.startLifetime = value; } }
            public float simulationSpeed { get { return owner.simulationSpeed; } set { owner.simulationSpeed = value; } }
            public Color startColor { get { return owner.startColor; } set { owner.startColor = value; } }
        }
        public float duration = 1, startLifetime = 1, simulationSpeed = 1;
        public bool loop, playOnAwake = true;
        public Color startColor = Color.white;
        bool playing;
        public MainModule main { get { return new MainModule { owner = this }; } }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public RenderTexture targetTexture;
        public float depth;
        public int cullingMask = -1;
        /// <summary>The first enabled camera of the scene whose object is tagged MainCamera (else the first camera).</summary>
        public static Camera main
        {
            get
            {
                var all = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
                // When no camera is tagged MainCamera, any enabled camera is taken instead; Unity
                // returns null then.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }
        public void Render() { }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            var d = p - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    /// <summary>Keeps the clip, volume and settings; plays nothing. The clips played at a volume above zero are listed
    /// and written to the log ("sound: NAME").</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        public float time;
        float endsAt = -1;
        public static readonly List<string> Played = new List<string>();
        public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }
        public void Play()
        {
            if (clip == null) return;
            endsAt = Time.time + clip.length;
            if (volume > 0 && !mute) Started(clip.name);
        }
        /// <summary>
        /// The delay is ignored and the clip starts at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null && volume * volumeScale > 0 && !mute) Started(c.name); }
        public void Stop() { endsAt = -1; }
        public void Pause() { endsAt = -1; }
        public void UnPause() { Play(); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { if (c != null) Started(c.name); }
        static void Started(string name) { Played.Add(name); Engine.Log("sound: " + name); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}
