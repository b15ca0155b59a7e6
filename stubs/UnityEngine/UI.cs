// Stand-in for Unity's uGUI: RectTransform and the UnityEngine.UI components that the scripts use.
// Plain: values are stored and read back; nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal }

        Vector2 _size;

        public Vector2 anchoredPosition { get; set; }

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Rect rect => new Rect(0, 0, _size.x, _size.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size) => _size.x = size;
    }

    public struct TextGenerationSettings
    {
    }

    /// <summary>Lays out no text: every preferred size is 0.</summary>
    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => 0;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1, 1, 1, 1);

        public virtual Material material { get; set; }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings();
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Slider : UIBehaviour
    {
        public virtual float value { get; set; }
    }
}
