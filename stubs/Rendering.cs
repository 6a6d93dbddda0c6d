// Stand-in for the Unity engine (rendering): there is no renderer; only the members that the scripts in
// src/ call.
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

        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return null; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public void SetFloat(string name, float value) { }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static Material skybox;
    }

    public enum TextureFormat { RGB24 }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public Color[] GetPixels() { return new Color[0]; }
        public Color GetPixel(int x, int y) { return new Color(); }
    }
}
