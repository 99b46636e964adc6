// Stand-in for UnityEngine's rendering and audio objects: Camera, renderers, meshes, materials, property blocks, particles, sprites, textures, CanvasGroup, AudioClip, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;
    }

    public class Renderer : Component
    {
        [NonSerialized] private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();

        /// <summary>
        /// Gives back the very material that was set, shared by all users; Unity's
        /// renderer.material instead gives this renderer its own copy on first read.
        /// </summary>
        public Material material { get; set; }

        /// <summary>Copies the renderer's property values into dest.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) => _block.CopyTo(dest);

        /// <summary>Copies the block's values, so later changes to it need another SetPropertyBlock.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyTo(_block);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : default;

        internal void CopyTo(MaterialPropertyBlock dest)
        {
            dest._colors.Clear();
            foreach (var pair in _colors)
            {
                dest._colors[pair.Key] = pair.Value;
            }
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    /// <summary>Keeps the data it is given.</summary>
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void SetNormals(List<Vector3> inNormals) => normals = inNormals.ToArray();
        /// <summary>
        /// The channel is ignored, so every channel lands in uv; Unity writes the given channel.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) => uv = uvs.ToArray();
        /// <summary>
        /// The submesh is ignored; Unity sets the triangles of that submesh only.
        /// </summary>
        public void SetTriangles(List<int> inTriangles, int submesh) => triangles = inTriangles.ToArray();
    }

    /// <summary>Draws nothing; records whether it plays and how many particles were emitted.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emittedCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emittedCount += count;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect textureRect { get; internal set; }
    }

    /// <summary>Pixels are stored bottom row first, so GetPixel(x, 0) reads the image's bottom row.</summary>
    public class Texture2D : Object
    {
        private readonly Color[] _pixels;

        internal Texture2D(int width, int height, Color[] pixels)
        {
            this.width = width;
            this.height = height;
            _pixels = pixels;
        }

        public int width { get; }
        public int height { get; }
        /// <summary>
        /// Coordinates outside the texture throw here; Unity clamps or repeats them by the wrap
        /// mode.
        /// </summary>
        public Color GetPixel(int x, int y) => _pixels[y * width + x];
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; PlayOneShot is recorded in Played (cleared by Engine.Reset).</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioClip Clip, float Volume)> Played = new List<(AudioClip, float)>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Played.Add((clip, volumeScale));
    }
}
