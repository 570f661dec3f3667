// Stand-in for Unity's rendering and asset types (UnityEngine): renderers, Material, Texture, Texture2D, Sprite, TextAsset,
// AudioClip, ParticleSystem, Camera, Canvas. They hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material { get => m_Material ??= new Material { name = name + " (Instance)" }; set => m_Material = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { name = texture != null ? texture.name : "" };
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
    }

    public sealed class AudioClip : Object { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class Camera : Behaviour
    {
        // The first active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in PlayerHost.s_Objects)
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
