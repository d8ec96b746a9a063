// Stand-in for the Unity engine: camera, renderers, materials, sprites, text, particles and animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along +z; its rotation is not taken into account.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.Find<Camera>())
                {
                    if (camera.m_Enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(p.x + (position.x * 2 - 1) * w, p.y + (position.y * 2 - 1) * h, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((position.x - p.x) / w + 1) / 2, ((position.y - p.y) / h + 1) / 2, position.z - p.z);
        }

        internal Bounds ViewBounds()
        {
            return new Bounds(transform.position, new Vector3(orthographicSize * aspect * 2, orthographicSize * 2));
        }
    }

    public class Shader : Object
    {
        Shader() { }

        /// <summary>
        /// Any name gives a new Shader in this stub; Unity's Shader.Find returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { m_Name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };

        public Material(Shader shader) { m_Name = shader.name; }

        public Material(Material source)
        {
            m_Name = source.m_Name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
    }

    /// <summary>
    /// Visible while enabled on an active object and its bounds meet the main camera's view.
    /// Reading materials gives this renderer its own copies, as the engine does.
    /// </summary>
    public class Renderer : Component
    {
        static readonly Material defaultMaterial = new Material(Shader.Find("Sprites/Default"));

        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_Visible;
        [SerializeField] Material[] m_Materials = { defaultMaterial };
        [NonSerialized] bool ownMaterials;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Visible;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }

        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    ownMaterials = true;
                    m_Materials = Array.ConvertAll(m_Materials, m => new Material(m));
                }
                return m_Materials;
            }
            set { m_Materials = value; ownMaterials = true; }
        }

        public Material material { get => materials[0]; set => materials = new[] { value }; }

        /// <summary>
        /// A zero-size box at the position in this stub, which is what MeshRenderer gets here;
        /// Unity computes a MeshRenderer's bounds from its mesh.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal virtual bool IsVisibleIn(Bounds view)
        {
            Bounds b = bounds;
            return b.min.x <= view.max.x && b.max.x >= view.min.x && b.min.y <= view.max.y && b.max.y >= view.min.y;
        }

        /// <summary>The world box around a local box under the transform.</summary>
        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale, e = local.extents;
            Vector3 ax = r * new Vector3(e.x * s.x, 0, 0), ay = r * new Vector3(0, e.y * s.y, 0), az = r * new Vector3(0, 0, e.z * s.z);
            var extents = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(local.center), extents * 2);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds => sprite == null ? base.bounds : WorldBounds(transform, sprite.bounds);

        internal override bool IsVisibleIn(Bounds view) => sprite != null && base.IsVisibleIn(view);
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A line through world points.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;

        public Vector3 GetPosition(int index) => m_Positions[index];

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0)
                {
                    return base.bounds;
                }
                Vector3 min = m_Positions[0], max = m_Positions[0];
                foreach (Vector3 p in m_Positions)
                {
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                float w = Math.Max(startWidth, endWidth);
                return new Bounds((min + max) / 2, max - min + new Vector3(w, w, 0));
            }
        }

        internal override bool IsVisibleIn(Bounds view) => m_Positions.Length > 0 && base.IsVisibleIn(view);
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public Rect rect { get; private set; }

        /// <summary>Local box: the rect in world units, around the pivot.</summary>
        public Bounds bounds { get; private set; }

        /// <param name="pivot">Relative to the rect, (0.5, 0.5) is its centre.</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y);
            return new Sprite { rect = rect, bounds = new Bounds(center, size) };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }

        public override string ToString() => text;
    }

    /// <summary>Plays for its duration after Play.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [NonSerialized] bool playing;
        [NonSerialized] double playStart;

        /// <summary>
        /// Here playing ends once the duration has passed since Play, as if the system did not loop
        /// and had no live particles; in Unity a looping system, the default, stays playing until
        /// stopped.
        /// </summary>
        public bool isPlaying => playing && m_GameObject.activeInHierarchy && Time.elapsed < playStart + m_Duration;

        public MainModule main => new MainModule(this);

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = true;
                system.playStart = Time.elapsed;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = false;
            }
        }

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools;

        /// <summary>True once the object has been active.</summary>
        public bool isInitialized => awoken && m_GameObject.activeInHierarchy;

        /// <summary>
        /// Any name is stored in this stub; in Unity a parameter that the controller does not
        /// define is not set, and a warning is logged.
        /// </summary>
        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;

        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool value) && value;
    }
}
