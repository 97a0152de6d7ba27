using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs in the editor too, so slots follow the grid while it is moved in the scene.
/// </summary>
[ExecuteInEditMode()]
public class GridPMGUI : MonoBehaviour {


    /// <summary>
    /// The grid whitespace.
    /// </summary>
    public Vector2 elementMargin = new Vector2(0,0);
    /// <summary>
    /// The depth element offset.
    /// </summary>
    public float depthElementOffset = -0.1f;

    /// <summary>
    /// The grid slots.
    /// </summary>
    private Vector3[,] gridSlots;

    private List<GameObject> boundElements = new List<GameObject>();

    private Bounds gridMaxBounds = new Bounds(Vector3.zero, Vector3.zero);

    // Used to track when bounds should be recalcualted
    private Vector3 lastPosition;

    /// <summary>
    /// Size of the grid
    /// </summary>
    /// <value>The size.</value>
    public Vector2 Size
    {
        get
        {
            return new Vector2(gridMaxBounds.size.x, gridMaxBounds.size.y);
        }
        set
        {
            // The grid is centred on the current world position, and slots are rebuilt at once.
            this.gridMaxBounds = new Bounds(this.transform.position, new Vector3(value.x, value.y, 0.0f));
            this.CalculateGridSlots();
        }
    }

    private Bounds gridCellSize;
    /// <summary>
    /// Grids the size of the cell.
    /// </summary>
    /// <value>The size of the grid.</value>
    public Bounds GridCellSize
    {
        get
        {
            return this.gridCellSize;
        }
        set
        {
            this.gridCellSize = value;
            this.CalculateGridSlots();
        }
    }
    /// <summary>
    /// Grids the size of the capacity.
    /// </summary>
    /// <value>The size of the grid capacity.</value>
    public int GridCapacity
    {
        get{
            if(this.gridSlots != null)
                return gridSlots.Length;
            return 0;
        }
    }

    /// <summary>
    /// The elements.
    /// </summary>
    /// <value>The elements.</value>
    public List<GameObject> Elements
    {
        get { return this.boundElements; }
    }
    #region Main mono

    void Update()
    {
        // Only a position change triggers a rebuild; a z-only move counts too.
        if(this.lastPosition != this.transform.position) // recalculate when position changes
        {
            this.lastPosition = this.transform.position;
            // Keeps the size and re-centres the bounds on the new position.
            this.gridMaxBounds = new Bounds(this.transform.position, new Vector3(this.Size.x, this.Size.y, 0.0f));
            this.CalculateGridSlots();
        }
    }

    #endregion

    #region Methods Private

    /// <summary>
    /// Calculates the grid slots using the elementMargin, gridMaxBounds and GridCellSize.
    /// </summary>
    private void CalculateGridSlots()
    {
        // Nothing is built until a cell size is assigned, so GridCapacity stays 0 until then.
        if(this.GridCellSize == default(Bounds))
            return;

        // Calculate cell size
        float[] cellSize = this.CalculateCellSize(elementMargin);

        // Calculate amount of cells
        //Grid with content
        //----- -----	
        //          |_| /\
        //cells |||||_|  | size.y
        //          |_| \/
        int[] countDimensions = new int[]{(int)(this.gridMaxBounds.size.x / cellSize[0]), //Cells on x axis within gridMaxBounds (inclusive) < = >
                                          (int)(this.gridMaxBounds.size.y / cellSize[1])}; //Cells on y axis within gridMaxBounds |


        // Calculate new cell size to fit in the gridMaxBox
        //------
        //      |
        //  |||||_
        //      |
        //<-----x->
        //to
        //------
        //      |
        //  |||||
        //      |
        //<--x-x->
        Vector2 leftOverSpace = new Vector2((this.gridMaxBounds.size[0] - (countDimensions[0] * cellSize[0])) / countDimensions[0], //calculates how much space left over from the max bounds for better fitting
                                            (this.gridMaxBounds.size[1] - (countDimensions[1] * cellSize[1])) / countDimensions[1]);//calculates how much space left over from the max bounds for better fitting

        // Spreads the leftover width over the cells. For a width of 175 and a cell of 40, 4 cells
        // fit, 15 is left and 3.75 is added to each, giving a pitch of 43.75 that spans 175
        // exactly. A zero count on either axis leaves the capacity at 0.
        cellSize = this.CalculateCellSize(elementMargin + leftOverSpace);//recalculate the aproximated cell size

        //starting point of the grid
        Vector3 startPosition = new Vector3(this.gridMaxBounds.min.x + cellSize[0] / 2f, 
                                            this.gridMaxBounds.max.y - cellSize[1] / 2f, 
                                            this.gridMaxBounds.center.z + this.depthElementOffset);


        // Slots are cell centres. They start half a cell in from the top-left corner (min x, max
        // y) and are pushed along z by depthElementOffset.
        this.gridSlots = new Vector3[countDimensions[0], countDimensions[1]];

        // Slots run left to right along x and downward along y.
        for(int y = 0; y < this.gridSlots.GetLength(1); y++)
        {
            for(int x = 0; x < this.gridSlots.GetLength(0); x++)
            {
                    this.gridSlots[x,y] = startPosition + new Vector3(
                        ((cellSize[0]) * x),
                        (-(cellSize[1]) * y)
                    );
            }
        }
    }
    /// <summary>
    /// Calculates the size of the cell.
    /// </summary>
    /// <returns>The Size of the Cell.</returns>
    /// <param name="margin">Margin.</param>
    private float[] CalculateCellSize(Vector2 margin)
    {
        return new float[]{
            this.GridCellSize.size.x + margin.x,
            this.GridCellSize.size.y + margin.y,
        };
    }

    /// <summary>
    /// Adds the element to the grid at the next position.
    /// </summary>
    /// <returns><c>true</c>, if the element was added, <c>false</c> otherwise.</returns>
    /// <param name="boundsObject">The object to be added to the grid.</param>
    public bool AddElement(GameObject boundsObject) //boolean used to test for successive analysis. Else remove boolean return and side effects of false.
    {
        // With no free slot the object is neither parented nor moved.
        if(this.GridCapacity > this.boundElements.Count)     //If there is space
        {
            this.boundElements.Add(boundsObject);               //add ocupant
            // Parenting comes first; the position assigned after it is in world space.
            boundsObject.transform.parent = this.transform;     //constraint position based on grid position
            int[] coords = this.GetGridCoordinates(this.boundElements.Count - 1);
            // The element must have a BoundsObjectPMGUI. The offset puts its bounds' centre, not
            // its pivot, on the slot.
            boundsObject.transform.position = this.gridSlots[coords[0], coords[1]] + boundsObject.GetComponent<BoundsObjectPMGUI>().TransformOffset;
        }
        return true;
    }

    /// <summary>
    /// Gets the grid coordinates.
    /// </summary>
    /// <returns>The grid coordinates.</returns>
    /// <param name="elementId">Element identifier.</param>
    private int[] GetGridCoordinates(int elementId)
    {
        // Row-major mapping. With 4 columns, index 6 gives row 1, column 2, i.e. slot [2,1].
        int row = elementId / this.gridSlots.GetLength(0);
        int column = elementId - (row * this.gridSlots.GetLength(0));
        return new int[]{column, row};
    }
    #endregion
}
