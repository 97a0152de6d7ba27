using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the plug-in keep scenes and singletons in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene with a 960x640 screen and a camera that shows 2 pixels a
/// world unit, its origin at the screen's centre.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Clear();
        Screen.SetResolution(960, 640, false);
        PluginManager.SetGameState(PluginManagerState.normal);
        GameObject cameraGO = new GameObject("Main Camera", typeof(Camera), typeof(DragObserverPMGUI));
        cameraGO.transform.position = new Vector3(0, 0, -10);
        cameraGO.GetComponent<Camera>().orthographicSize = 160;
    }

    public virtual void Dispose()
    {
        Host.Clear();
    }

    protected static Vector2 ToScreen(Vector2 world)
    {
        return new Vector2(480 + world.x * 2, 320 + world.y * 2);
    }

    /// <summary>
    /// Presses at a world point, moves by the given world units in even steps of a frame, rests for
    /// some frames, releases and lets a second pass settle.
    /// </summary>
    protected static void Drag(Vector2 from, Vector2 by, int steps = 10, int restFrames = 5)
    {
        Host.SetPointer(ToScreen(from), true);
        Host.RunFrame();
        for (int step = 1; step <= steps; step++)
        {
            Host.SetPointer(ToScreen(from + by * ((float)step / steps)), true);
            Host.RunFrame();
        }
        for (int i = 0; i < restFrames; i++)
            Host.RunFrame();
        Host.SetPointer(ToScreen(from + by), false);
        Host.RunFor(2f);
    }
}
