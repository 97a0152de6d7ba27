using UnityEngine;

/// <summary>
/// Sits beside a Collider and raises the drag events of the touches that DragObserverPMGUI hands it.
/// </summary>
public class ObserverColliderPMGUI : MonoBehaviour
{
    public event System.Action<ObserverTouchPMGUI> BeginMove;
    public event System.Action<ObserverTouchPMGUI> Moving;
    public event System.Action<ObserverTouchPMGUI> EndMove;

    /// <summary>
    /// When true, Moving is raised only while the touch is inside this collider's bounds.
    /// </summary>
    public bool registerInAreaOnly = true;

    public void OnBeginMove(ObserverTouchPMGUI touch)
    {
        if (BeginMove != null)
        {
            BeginMove(touch);
        }
    }

    public void OnMoving(ObserverTouchPMGUI touch)
    {
        if (this.registerInAreaOnly && !this.IsInArea(touch.worldPosition))
        {
            return;
        }
        if (Moving != null)
        {
            Moving(touch);
        }
    }

    public void OnEndMove(ObserverTouchPMGUI touch)
    {
        if (EndMove != null)
        {
            EndMove(touch);
        }
    }

    private bool IsInArea(Vector3 point)
    {
        Bounds area = this.GetComponent<Collider>().bounds;
        return point.x >= area.min.x && point.x <= area.max.x && point.y >= area.min.y && point.y <= area.max.y;
    }
}
