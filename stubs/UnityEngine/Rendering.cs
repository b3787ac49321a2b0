// Stand-in for the Unity engine (UnityEngine rendering), not the engine: nothing is drawn; materials, renderers, sprites and cameras keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader known only by name; Find hands out one shader per name.
    /// </summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }

    /// <summary>
    /// A material: its shader, main colour (white by default) and enabled shader keywords.
    /// </summary>
    public class Material : Object
    {
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of source: name, shader, colour and keywords.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            keywords.UnionWith(source.keywords);
        }

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return keywords.Contains(keyword);
        }
    }

    /// <summary>
    /// Holds materials by slot. Reading material or materials gives this renderer its own copies
    /// ("name (Instance)") the first time, as Unity does; the shared ones are left untouched.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] slots = new Material[0];
        private readonly HashSet<Material> instances = new HashSet<Material>();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set { SetFirst(value); }
        }

        public Material material
        {
            get
            {
                if (slots.Length == 0)
                {
                    return null;
                }
                slots[0] = Instance(slots[0]);
                return slots[0];
            }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    slots[i] = Instance(slots[i]);
                }
                return (Material[])slots.Clone();
            }
            set { slots = (Material[])value.Clone(); }
        }

        private void SetFirst(Material value)
        {
            if (slots.Length == 0)
            {
                slots = new Material[1];
            }
            slots[0] = value;
        }

        private Material Instance(Material shared)
        {
            if (shared == null || instances.Contains(shared))
            {
                return shared;
            }
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            instances.Add(copy);
            return copy;
        }
    }

    /// <summary>
    /// A renderer for a static mesh.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A renderer for a skinned (animated) mesh.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A texture with a size and no pixels.
    /// </summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// A rectangle of a texture at 100 pixels per unit; bounds are its size in world units around the pivot.
    /// </summary>
    public class Sprite : Object
    {
        private const float PixelsPerUnit = 100f;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Bounds bounds { get; private set; }

        private Sprite()
        {
        }

        /// <summary>pivot is normalised (0..1 across the rect), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            // Unity gives sprite bounds a depth of 0.2 units.
            Vector3 size = new Vector3(rect.width / PixelsPerUnit, rect.height / PixelsPerUnit, 0.2f);
            Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
            sprite.bounds = new Bounds(center, size);
            return sprite;
        }
    }

    /// <summary>
    /// A camera; nothing is drawn.
    /// </summary>
    public class Camera : Behaviour
    {
    }

    /// <summary>
    /// Global illumination; only counts environment updates.
    /// </summary>
    public static class DynamicGI
    {
        /// <summary>Stand-in readback: how many times UpdateEnvironment was called.</summary>
        public static int updateCount { get; set; }

        public static void UpdateEnvironment()
        {
            updateCount++;
        }
    }
}
