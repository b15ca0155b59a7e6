// Stand-in for the Unity engine's small static services: Input, Screen, the immediate-mode GUI and its
// Event, RenderSettings, Gizmos and Hash128 (plain: nothing is pressed, drawn or rendered; values are stored).
namespace UnityEngine
{
    public enum KeyCode { D = 100, E = 101 }

    /// <summary>No keyboard or mouse here: no key goes down and the pointer stays at the origin.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKeyDown(KeyCode key) => false;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;

        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum EventType { KeyDown = 4, Layout = 8, Used = 12 }

    public enum EventModifiers { Shift = 1, Control = 2, Alt = 4 }

    /// <summary>The GUI event being handled; with no input here it is always a layout event.</summary>
    public sealed class Event
    {
        public static Event current { get; } = new Event();

        public EventType rawType { get; private set; } = EventType.Layout;

        public EventModifiers modifiers { get; }

        public KeyCode keyCode { get; }

        public void Use() => rawType = EventType.Used;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static int depth { get; set; }

        public static void Label(Rect position, Texture image, GUIStyle style) { }

        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class RenderSettings
    {
        public static float fogEndDistance { get; set; } = 300f;

        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f);

        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);

        public static Material skybox { get; set; }
    }

    /// <summary>A 128-bit hash, written as 32 hex digits; none is computed here, so it is always zero.</summary>
    public struct Hash128
    {
        public override string ToString() => new string('0', 32);
    }
}
