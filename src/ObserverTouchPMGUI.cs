using UnityEngine;

/// <summary>
/// One touch, in world space.
/// </summary>
public class ObserverTouchPMGUI
{
    public Vector3 worldPosition;
    /// <summary>
    /// World movement since the last frame.
    /// </summary>
    public Vector3 deltaWorldPosition;
}
