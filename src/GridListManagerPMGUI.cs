using UnityEngine;
using System.Collections.Generic;
using PM.Utils;

/// <summary>
/// Grid list manager extends the ListManager to set up items in a grid on the list
/// </summary>
public class GridListManagerPMGUI : ListManagerPMGUI
{
    protected List<GridPMGUI> grids = new List<GridPMGUI>();
    public Vector2 elementMargin = new Vector2(0, 0);

    public GameObject[] listElementsTmp;


    /// <summary>
    /// Creates a array of GameObjects taken from the elements already in a list
    /// that are later to be used to fill the Grid in a list of grids specifing the elemnts to be shown
    /// </summary>
    /// <returns>The elements for list.</returns>
    protected virtual GameObject[] CreateElementsForList()
    {
        List<GameObject> gridObjects = new List<GameObject>();
        // The children are snapshotted before any grid is created, so new grid objects are not
        // picked up.
        foreach (Transform gridObj in this.transform)
        {
            gridObjects.Add(gridObj.gameObject);
        }
        gridObjects.Sort(delegate(GameObject x, GameObject y)
        {
            // String.CompareTo is culture-sensitive and not numeric, so "item10" sorts before
            // "item2".
            return x.name.CompareTo(y.name);
        });
        return gridObjects.ToArray();
    }

    /// <summary>
    /// Gets the bounds of the first object in the available to be used to calculate the Grid size and amount of elements in the Grid
    /// </summary>
    /// <returns>The bounds.</returns>
    protected virtual Bounds GetBounds(){
        // Takes the first BoundsObjectPMGUI in the hierarchy, this object included, and sizes
        // every cell from it. Default bounds lead to zero capacity.
        BoundsObjectPMGUI firstObject = this.GetComponentInChildren<BoundsObjectPMGUI>();
        if(firstObject != null){
            return firstObject.Bounds;
        }else{
            return default(Bounds);
        }
    }

    /// <summary>
    /// Gets the size of the grid we are going to use, when sliderMode is set to be SnapMode.CurrentPage correct grids are created
    /// </summary>
    /// <returns>The grid size.</returns>
    protected virtual Vector2 GetGridSize(){
        return this.list.VisibleArea;
    }


    protected override void CreateListElements()
    {
        this.listElementsTmp = this.CreateElementsForList();

        if(this.listElementsTmp == null)
            return;
        Bounds firstBounds = this.GetBounds();

        GridPMGUI grid;

        int gridCount = 1;
        int itemIndex = 0;
        // One grid per page until every item is placed, each wrapped as a list element.
        while (itemIndex < this.listElementsTmp.Length)
        {           
            grid = this.CreateGrid(this.GetGridSize(), firstBounds, "grid" + gridCount);
            // Without this exit, a zero-capacity grid would make the loop run forever.
            if (grid.GridCapacity == 0)
            {
                Debug.LogWarning("List size too small, set it bigger");
                break;
            }
            gridCount++;
            int i = 0;

            // Fills up to capacity. Ten items at capacity 4 give grids of 4, 4 and 2.
            while (i < grid.GridCapacity && itemIndex < this.listElementsTmp.Length)
            {
                grid.AddElement(this.listElementsTmp[itemIndex]);
                i++;
                itemIndex++;
            }
            // Added after filling, so the element measures its bounds with its items already in
            // place.
            this.elements.Add(grid.gameObject.AddComponent<ListElementPMGUI>());
        }
    }

    protected override void ClearList()
    {
        this.grids.Clear();
        base.ClearList();
    }

    protected GridPMGUI CreateGrid(Vector2 size, Bounds cellSize, string name)
    {
        GridPMGUI grid = new GameObject(name).AddComponent<GridPMGUI>();
        grid.transform.parent = this.transform;
        grid.transform.localPosition = Vector3.zero;

        grid.elementMargin = this.elementMargin;
        // Size is set before GridCellSize. The first setter returns early without a cell size; the
        // second builds the slots.
        grid.Size = size;
        grid.GridCellSize = cellSize;

        this.grids.Add(grid);
        return grid;
    }
}
