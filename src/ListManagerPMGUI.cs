using UnityEngine;
using System.Collections.Generic;
using PM.Utils;

/// <summary>
/// List manager takes the childrens of this transform and sets them up as elements of the slide list
/// </summary>
public class ListManagerPMGUI : MonoBehaviour
{
    protected List<ListElementPMGUI> elements = new List<ListElementPMGUI>();

    //Does the list need to adjust size
    public bool matchListWidthToScreen = false;
    public float widthMargin;

    //The list to manage
    public SlideListPMGUI list;

    protected virtual void Start(){
        // Runs in Start, after the list's Awake has created its Parent.
        this.Init();
    }


    /// <summary>
    /// Initializes the list using set mode of operation
    /// </summary>
    protected virtual void Init(){
        if(this.list != null){
            if(this.matchListWidthToScreen)
            {
                // Resized before elements are created, so page widths and grid sizes use the
                // matched width.
                this.list.VisibleArea = this.MatchListSizeToScreen(this.list.VisibleArea);
            }
            this.CreateListElements();

            foreach(ListElementPMGUI element in this.elements){
                // Added in order, and each add resets the slider to its start end.
                this.list.AddElement(element);
            }
        }
    }


    /// <summary>
    /// Creates the list elements.
    /// </summary>
    protected virtual void CreateListElements(){
        foreach(Transform listElementTransform in this.transform){            
            // One component per direct child; a child that already has one gets a second.
            this.elements.Add(listElementTransform.gameObject.AddComponent<ListElementPMGUI>());
        }
    }

    /// <summary>
    /// Clears the list.
    /// </summary>
    protected virtual void ClearList(){
        this.elements.Clear();
        // The list destroys the element objects; this only drops the references.
        this.list.ClearList();
    }

    /// <summary>
    /// Matchs the list size to screen.
    /// </summary>
    /// <returns>The list size to screen.</returns>
    /// <param name="listSize">List size.</param>
    protected virtual Vector2 MatchListSizeToScreen(Vector2 listSize){
        float ratio = (float)Screen.width / Screen.height;
        // Screen width in world units minus the margins. Half-size 160 at 16:9 gives 568.9; a
        // margin of 10 leaves 548.9.
        listSize.x = DragObserverPMGUI.Instance.Cam.orthographicSize * ratio * 2 - this.widthMargin * 2;
        return listSize;
    }

}
