using UnityEngine;

/// <summary>
/// Sits on the camera. A press is handed to the ObserverColliderPMGUI of the nearest collider under
/// the pointer, which then gets Moving every frame while the button is held, and EndMove on release.
/// </summary>
public class DragObserverPMGUI : MonoBehaviour
{
    public static DragObserverPMGUI Instance;

    private ObserverColliderPMGUI observer;
    private ObserverTouchPMGUI touch;

    /// <summary>
    /// The camera on this object, else Camera.main.
    /// </summary>
    public Camera Cam
    {
        get
        {
            Camera cam = this.GetComponent<Camera>();
            return cam != null ? cam : Camera.main;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Vector3 worldPosition = this.Cam.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(this.Cam.ScreenPointToRay(Input.mousePosition), out hit))
            {
                this.observer = hit.collider.GetComponent<ObserverColliderPMGUI>();
                this.touch = new ObserverTouchPMGUI { worldPosition = worldPosition };
                if (this.observer != null)
                {
                    this.observer.OnBeginMove(this.touch);
                }
            }
        }
        else if (this.observer != null)
        {
            this.touch.deltaWorldPosition = worldPosition - this.touch.worldPosition;
            this.touch.worldPosition = worldPosition;
            if (Input.GetMouseButton(0))
            {
                this.observer.OnMoving(this.touch);
            }
            else
            {
                this.observer.OnEndMove(this.touch);
                this.observer = null;
            }
        }
    }
}
