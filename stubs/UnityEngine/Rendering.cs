// Part of the stand-in for the Unity engine: meshes, renderers, materials, shaders, textures,
// animations and particle systems. Nothing is drawn; they keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        internal Vector3[] verts = new Vector3[0];
        internal int[] tris = new int[0];
        Vector2[] uvs = new Vector2[0];
        Color[] vertexColors = new Color[0];

        public Bounds bounds;

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])vertexColors.Clone(); } set { vertexColors = (Color[])value.Clone(); } }

        public void Clear()
        {
            verts = new Vector3[0];
            tris = new int[0];
            uvs = new Vector2[0];
            vertexColors = new Color[0];
        }

        // Normals serve only lighting, and nothing is drawn.
        public void RecalculateNormals() { }

        public void RecalculateBounds() { bounds = Bounds.FromPoints(verts); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // This returns the shared mesh itself, so edits through it reach every filter sharing
            // that mesh, whereas Unity's mesh property first gives the filter its own copy of the
            // shared mesh.
            get { return sharedMesh ?? (sharedMesh = new Mesh { name = name }); }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        [NonSerialized] internal bool seenVisible;

        // As in Unity, the first use of `material` gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    // The copy keeps the source's name unchanged, while Unity names the renderer's
                    // own copy with an " (Instance)" suffix.
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        /// <summary>
        /// This is true for any enabled renderer on an active object, with no camera involved,
        /// unlike Unity, where it means some camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = (MeshFilter)gameObject.components.Find(c => c is MeshFilter);
                if (filter != null && filter.sharedMesh != null)
                {
                    Bounds b = filter.sharedMesh.bounds;
                    return Physics.BoxBounds(transform, b.center, b.size);
                }
                // With no mesh, the bounds come from a collider or a unit box around the
                // transform, which Unity's renderer bounds do not use.
                Collider col = (Collider)gameObject.components.Find(c => c is Collider);
                return col != null ? col.WorldBounds : Physics.BoxBounds(transform, Vector3.zero, Vector3.one);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            // Any name yields a shader, created on first request and reused afterwards, while
            // Unity returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            shader = source.shader;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public class Animation : Behaviour
    {
        float playingUntil = -1f;

        // A clip lasts one second of game time.
        public bool Play() { playingUntil = Time.time + 1f; return true; }
        /// <summary>
        /// The clip name is ignored and this always succeeds, unlike Unity, which plays the named
        /// clip and returns false when there is none.
        /// </summary>
        public bool Play(string animation) { return Play(); }
        public void Stop() { playingUntil = -1f; }
        public bool isPlaying { get { return Time.time < playingUntil; } }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
