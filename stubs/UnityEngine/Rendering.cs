// Stand-in for the Unity engine's rendering: renderers, materials, meshes, cameras, lights, render
// textures, particle systems and the Canvas (plain: values are stored and read back; nothing is drawn).
using System.Collections.Immutable;
using System.Linq;

namespace UnityEngine
{
    public partial class Texture2D
    {
        // Nothing is drawn, so the pixels are not kept.
        public void SetPixel(int x, int y, Color color) { }

        public void Apply() { }
    }

    public class RenderTexture : Texture { }

    public class Mesh : Object
    {
        public Bounds bounds { get; }
    }

    public class Material : Object
    {
        // Immutable, so a copy made by Instantiate does not share its values with the original.
        ImmutableDictionary<string, Color> _colors = ImmutableDictionary<string, Color>.Empty;

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            _colors = source._colors;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture { set { } }

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color color) ? color : default;

        public void SetColor(string name, Color value) => _colors = _colors.SetItem(name, value);

        // No shader reads these here.
        public void SetInt(string name, int value) { }

        public void SetTexture(string name, Texture value) { }
    }

    public class Renderer : Component
    {
        Material[] _materials = { };
        // The renderer whose own copies _materials hold; a copy made by Instantiate makes its own.
        Renderer _instancedFor;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            set
            {
                _materials = new[] { value };
                _instancedFor = null;
            }
        }

        /// <summary>As in Unity, the first read gives this renderer its own copies of its shared materials.</summary>
        public Material[] materials
        {
            get
            {
                if (_instancedFor != this)
                {
                    _materials = _materials.Select(m => m == null ? null : new Material(m)).ToArray();
                    _instancedFor = this;
                }
                return (Material[])_materials.Clone();
            }
        }

        /// <summary>This renderer's own copy of its first material; a renderer without one gets a blank material.</summary>
        public Material material
        {
            get
            {
                if (_materials.Length == 0)
                {
                    _materials = new[] { new Material() };
                    _instancedFor = this;
                }
                return materials[0];
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Vector2 size { get; set; }
    }

    public class ParticleSystem : Component
    {
        bool _playing;

        public void Play() => _playing = true;

        public void Stop() => _playing = false;

        public void Emit(int count) { }

        /// <summary>Nothing is simulated: the system counts as alive while it plays.</summary>
        public bool IsAlive() => _playing;
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float intensity { get; set; } = 1f;

        public float range { get; set; } = 10f;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public float aspect { get; } = (float)Screen.width / Screen.height;

        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        // tan(30°): half the view's height at distance 1, for Unity's default 60° vertical field of view.
        const float HalfHeight = 0.57735027f;

        /// <summary>A perspective ray from the camera through a viewport point (0..1 on each axis).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x * 2f - 1f) * HalfHeight * aspect, (position.y * 2f - 1f) * HalfHeight, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                local.x / (local.z * HalfHeight * aspect) * 0.5f + 0.5f,
                local.y / (local.z * HalfHeight) * 0.5f + 0.5f,
                local.z);
        }
    }
}
