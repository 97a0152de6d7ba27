// Stand-in for the Unity engine: immediate-mode GUI and gizmos. Not Unity's code; written from its
// callers in this repository.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GUI rects count y from the top of the screen. A button is true on the frame the mouse button
    /// is released inside its rect.
    /// </summary>
    public static class GUI
    {
        /// <summary>Not a Unity API: the host reads back what was drawn this frame.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();

        /// <summary>Null draws with the default skin.</summary>
        public static GUISkin skin { get; set; }

        public static void Box(Rect position, string text) { drawn.Add(new Drawn("Box", position, text)); }
        public static void Label(Rect position, string text) { drawn.Add(new Drawn("Label", position, text)); }

        public static bool Button(Rect position, string text)
        {
            drawn.Add(new Drawn("Button", position, text));
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }

        /// <summary>Not a Unity API: one control drawn this frame.</summary>
        public struct Drawn
        {
            public readonly string control;
            public readonly Rect rect;
            public readonly string text;

            public Drawn(string control, Rect rect, string text)
            {
                this.control = control;
                this.rect = rect;
                this.text = text;
            }
        }
    }

    /// <summary>Only the editor shows gizmos: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
