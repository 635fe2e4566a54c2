// Stand-in for the engine's UI (Canvas, CanvasRenderer, Image, Text, Slider, Button), its pointer
// events, and the immediate GUI, whose calls are recorded with their rect, content and colour.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The body is empty in this stub, unlike Unity's Canvas, which has settings such as renderMode
    /// and scaleFactor.
    /// </summary>
    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(string styleName) { }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image) =>
            Engine.RecordGui("texture", position, image?.name ?? "(none)", color);

        public static void Label(Rect position, string text) => Engine.RecordGui("label", position, text, color);
        public static void Label(Rect position, string text, GUIStyle style) =>
            Engine.RecordGui("label", position, text, style.normal.textColor);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, pressedColor;
        public float colorMultiplier;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1),
            colorMultiplier = 1,
        };
    }

    public class Selectable : Behaviour
    {
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Image image => GetComponent<Image>();
    }

    /// <summary>An on-screen button. While pressed its CanvasRenderer shows the pressed colour.</summary>
    public class Button : Selectable
    {
        public void Press() => Tint(colors.pressedColor);
        public void Release() => Tint(colors.normalColor);
        void Tint(Color c) => GetComponentInParent<CanvasRenderer>()?.SetColor(c * colors.colorMultiplier);
    }

    /// <summary>Value kept within minValue..maxValue.</summary>
    public class Slider : Selectable
    {
        float sliderValue, min, max = 1;
        public float minValue { get => min; set { min = value; this.value = sliderValue; } }
        public float maxValue { get => max; set { max = value; this.value = sliderValue; } }
        public float value
        {
            get => sliderValue;
            set => sliderValue = Mathf.Clamp(value, min, max);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
