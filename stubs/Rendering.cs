// Stand-in for UnityEngine's rendering types: Renderer, Material, MeshRenderer, SpriteRenderer, TrailRenderer, Canvas and Sprite (Unity is not available here).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        internal Material() { }

        public Color GetColor(string propertyName) => propertyName == "_Color" ? color : default;

        internal override void CopyAssetFrom(Object source) => color = ((Material)source).color;
    }

    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;

        public Material material
        {
            // Unlike Unity, reading material makes no per-renderer copy: it is the same object
            // sharedMaterial returns, and a blank white Material is created when none is set.
            get => mat ??= new Material();
            set => mat = value;
        }

        public Material sharedMaterial
        {
            get => material;
            set => mat = value;
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            var s = (Renderer)source;
            enabled = s.enabled;
            mat = s.mat == null ? null : new Material(s.mat);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (SpriteRenderer)source;
            sprite = s.sprite;
            color = s.color;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            startColor = ((TrailRenderer)source).startColor;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            sortingLayerName = ((Canvas)source).sortingLayerName;
        }
    }
}
