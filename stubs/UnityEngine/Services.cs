// Stand-in for the Unity engine's small static services: Input, Screen, the immediate-mode GUI and its
// Event, RenderSettings, Gizmos and Hash128 (plain: nothing is pressed, drawn or rendered; values are stored).
using System;

namespace UnityEngine
{
    public enum KeyCode { None = 0, D = 100, E = 101 }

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

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4 }

    /// <summary>The GUI event being handled; with no input here it is always a layout event.</summary>
    public sealed class Event
    {
        public static Event current { get; set; } = new Event();

        public EventType type { get; set; } = EventType.Layout;

        public EventType rawType => type;

        public EventModifiers modifiers { get; set; }

        public KeyCode keyCode { get; set; }

        public void Use() => type = EventType.Used;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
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

    /// <summary>A 128-bit hash, written as 32 hex digits.</summary>
    public struct Hash128
    {
        readonly uint _u0, _u1, _u2, _u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            _u0 = u32_0;
            _u1 = u32_1;
            _u2 = u32_2;
            _u3 = u32_3;
        }

        public override string ToString()
        {
            var bytes = new byte[16];
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 4), _u0);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 4, 4), _u1);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 8, 4), _u2);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 12, 4), _u3);
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }
    }
}
