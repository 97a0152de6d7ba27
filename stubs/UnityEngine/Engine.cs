// Stand-in for the Unity engine: time, screen, pointer input, the application and the console.
// Not Unity's code; written from its callers in this repository.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The host's clock: it moves on by each frame's length.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 640;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>The mouse, as the host feeds it: button 0 only, one state a frame.</summary>
    public static class Input
    {
        private static bool pressed;
        private static bool wasPressed;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

        internal static void NextFrame(Vector3 position, bool isPressed)
        {
            mousePosition = position;
            wasPressed = pressed;
            pressed = isPressed;
        }
    }

    public static class Application
    {
        /// <summary>The stand-in plays the player, not the editor.</summary>
        public static bool isEditor { get { return false; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
