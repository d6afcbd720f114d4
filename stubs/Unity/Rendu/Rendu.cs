// Stand-in for Unity's renderers and the art they draw: nothing is drawn, each member holds its value.
// Material holds its float and texture properties; Renderer.material gives this renderer its own
// copy of the shared material, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    /// <summary>
    /// A sprite here carries no texture, rect or pivot, unlike Unity's Sprite.
    /// </summary>
    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector4> vecteurs = new Dictionary<string, Vector4>();
        /// <summary>The renderer that made this copy through Renderer.material (not copied with it).</summary>
        internal Renderer proprietaire;

        public Vector2 mainTextureScale = Vector2.one;

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            vecteurs = new Dictionary<string, Vector4>(source.vecteurs);
            mainTextureScale = source.mainTextureScale;
        }

        internal Material() { }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetVector(string name, Vector4 value) { vecteurs[name] = value; }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0f, 0f); }
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class Renderer : Component
    {
        private Material partage;

        public bool enabled = true;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return partage ?? (partage = new Material { name = "Default-Material", proprietaire = this }); }
            set { partage = value; }
        }

        public Material material
        {
            get
            {
                // The first read makes a copy owned by this renderer, and later reads return that
                // same copy; the copy keeps the shared material's name, whereas Unity appends "
                // (Instance)".
                if (sharedMaterial.proprietaire != this) partage = new Material(partage) { proprietaire = this };
                return partage;
            }
            set { partage = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteMaskInteraction maskInteraction;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteMask : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }

        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }

        public int GetPositions(Vector3[] positions)
        {
            int n = System.Math.Min(positions.Length, points.Length);
            System.Array.Copy(points, positions, n);
            return n;
        }
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
        public AnimationCurve widthCurve = new AnimationCurve();
    }
}
