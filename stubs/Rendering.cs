// Stand-in for the Unity engine (rendering): there is no renderer; a render texture's pixels stand in for
// what its camera would render. Only the members that the scripts in src/ call, the host's, and
// read-backs for tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { }
    public class Light : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Material material;
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } }

        /// <summary>
        /// Both widths are ignored here, while Unity sets the line's start and end widths.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity's Shader.Find gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { name = shader.name; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static Material skybox;

        static RenderSettings() { Reset(); }

        internal static void Reset()
        {
            fogColor = new Color();
            skybox = new Material(Shader.Find("Skybox/Procedural"));
        }
    }

    public enum TextureFormat { RGB24 }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height;

        /// <summary>HOST: what its camera renders, row by row from the bottom.</summary>
        public Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Copies the rect of the active render texture to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; from != null && y < source.height; y++)
            {
                for (int x = 0; x < source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, tx = destX + x, ty = destY + y;
                    if (sx >= from.width || sy >= from.height || tx >= width || ty >= height) continue;
                    Color c = from.pixels[sy * from.width + sx];
                    pixels[ty * width + tx] = new Color(c.r, c.g, c.b);
                }
            }
        }

        /// <summary>
        /// The body is empty: ReadPixels already writes into the array that GetPixel reads, so
        /// there is nothing to upload, unlike Unity, where Apply sends the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Coordinates outside the texture wrap round.</summary>
        public Color GetPixel(int x, int y)
        {
            return pixels[(int)Mathf.Repeat(y, height) * width + (int)Mathf.Repeat(x, width)];
        }
    }
}
