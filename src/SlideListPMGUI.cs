using UnityEngine;
using System.Collections.Generic;
using PM.Utils;

/// <summary>
/// The BoxCollider is the touch area. BoxCol casts the first Collider found to BoxCollider.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(ObserverColliderPMGUI))]
public class SlideListPMGUI : MonoBehaviour
{
    public enum SlideMode
    {
        Together
    }

    public enum SnapMode{
        None,
        CurrentPage, //No Partial element visible, only the element in focus
        ListBounds
    }

    /// <summary>
    /// Area that will be dedicated to using the list
    /// </summary>
    public Vector2           visibleArea = new Vector2(175,118);
    /// <summary>
    /// Make the allowed area that can react to input be the same as the visible area
    /// </summary>
    public bool              matchColliderToVisibleArea = true;

    /// <summary>
    /// Create blocking colliders to prevent input from interfering with the list for more then 1 list on the screen
    /// </summary>
    public bool              createBlockingColliders = true;

    public AlignmentPMGUI    alignment;
    public DirectionPMGUI    direction;
    public SlideMode         slideMode; //Does nothing for now, but can be used to implement new ways of showing elements
    public SnapMode          snapMode = SnapMode.CurrentPage;   // determines if the list snaps to blank spaces between elements, regardless of the amount, the slider will stop

    /// <summary>
    /// Space between elements in the list. Used for snapMode = SnapMode.ListBounds
    /// </summary>
    public float             elementMargin = 1.0f;
    public float             depthElementOffset = -0.2f;

    public List<ListElementPMGUI> elements = new List<ListElementPMGUI>();
    /// <summary>
    /// Gates all three touch handlers and is recomputed on every AddElement and ClearList.
    /// </summary>
    private bool hasEnoughElementsForMovement = true; //we don't move them if there is not enough elements for a meaningfull movement


    /// <summary>
    /// Used as an index into Vector2/Vector3, so it must be 0 or 1.
    /// </summary>
    private int intAlignment;
    /// <summary>
    /// Used as a ±1 sign multiplier. SetIntEnums inverts it for Vertical.
    /// </summary>
    private int intDirection;

    private ObserverColliderPMGUI observerCollider;
    private BoxCollider boxCollider;//collider for the visible area of the list
    private BoxCollider[] blockingColliders;

    //Movement 
    private float slideSpeed;
    private float slideSpeedBase = 10f;

    /// <summary>
    /// Release speed in world units per second above which a drag counts as a flick and jumps one
    /// page.
    /// </summary>
    private float changeFingerVelocity = 30f;

    /// <summary>
    /// Both positions are in the Parent's local space, and they are compared with
    /// parent.localPosition.
    /// </summary>
    private Vector3 desiredPosition; //position where our list is sliding to
    private Vector3 currentPosition; //position of our list 
    private Vector3 offset;
    private float fingerVelocity;
    private float fingerDistance;
    private int startingFocusedElement;
    private float previousRealTime;
    private float realTime;
    /// <summary>
    /// List Movement bounds. Collection movement limits.
    /// </summary>
    private float sliderPositionMin;
    private float sliderPositionMax;

    private bool isMoving = false;

    private bool blockMoving = false;

    #region Properties

    public Vector2 VisibleArea
    {
        get
        {
            return visibleArea;
        }
        set
        {
            if (visibleArea != value)
            {
                visibleArea = value;
                // The collider and blockers are resized before listeners hear of the change.
                if (matchColliderToVisibleArea)
                {
                    this.SetBoxCollider();
                }
                if (createBlockingColliders)
                {
                    this.SetBlockers();
                }
                // Raised only when the value actually changed.
                OnListVisibleAreaChanged(visibleArea);
            }
        }
    }
 


    public BoxCollider BoxCol{
        get{
            if(this.boxCollider == null)
                this.boxCollider = (BoxCollider)this.GetComponent<Collider>();
            return this.boxCollider;
        }
    }

    public Transform parent;

    #endregion

    #region events

    public event System.Action BeginMove;
    private void OnBeginMove()
    {
        if (BeginMove != null)
        {
            BeginMove();
        }
    }

    public event System.Action<int> FocusChange;
    public void OnFocusChange()
    {
        if (this.FocusChange != null)
        {
            // Page indices are signed by direction, so the reported focus index is made
            // non-negative.
            this.FocusChange(Mathf.Abs(CalculateCurrentElement()));
        }
    }

    public event System.Action<ListElementPMGUI> ElementAdded;
    private void OnElementAdded(ListElementPMGUI element)
    {
        if (ElementAdded != null)
        {
            ElementAdded(element);
        }
    }

    public event System.Action ListCleared;
    private void OnListCleared()
    {
        if (ListCleared != null)
        {
            ListCleared();
        }
    }

    public event System.Action<Vector2> ListVisibleAreaChanged;
    private void OnListVisibleAreaChanged(Vector2 visibleArea)
    {
        if (ListVisibleAreaChanged != null)
        {
            ListVisibleAreaChanged(visibleArea);
        }
    }
    #endregion

    protected void Awake()
    {
        // Everything in Awake must be ready before AddElement, which uses Parent, intAlignment and
        // intDirection. ListManagerPMGUI adds elements from Start, after all Awakes.
        if(matchColliderToVisibleArea)
        {
            this.SetBoxCollider();
        }
        this.CreateParent();
        this.SetIntEnums();
        this.blockMoving = false;
    }

    // Use this for initialization
    void Start ()
    {
        // SetBlockers reads DragObserverPMGUI.Instance, which must exist by now.
        this.SetupColliders();
        if(this.createBlockingColliders)
            this.CreateBlockingColliders();

        OnFocusChange();
    }

    // Update is called once per frame
    void Update()
    {
        this.MoveList();
    }

    void OnDrawGizmos()
    {
        UtilPMGUI.DrawRect(new Rect(this.transform.position.x + -visibleArea.x / 2, 
                                    this.transform.position.y + -visibleArea.y / 2, 
                                    visibleArea.x, 
                                    visibleArea.y), 
                                        Color.green, this.transform.position.z);
    }


    #region Movement

    private void HandleObserverColliderBeginMove(ObserverTouchPMGUI touch)
    {
        if (blockMoving)
        {
            return;
        }

        if (!this.hasEnoughElementsForMovement)
            return;

        // Resets the timestamp so the first Moving delta is not divided by the time since the
        // previous gesture, and the velocity so a tap without moves does not flick.
        previousRealTime = Time.realtimeSinceStartup;
        fingerVelocity = 0;

        isMoving = true;
        // Kept so that a flick moves one page from where the drag began, not from where it ended.
        startingFocusedElement = CalculateCurrentElement();
        OnBeginMove();
    }

    private void HandleObserverColliderMoving(ObserverTouchPMGUI touch)
    {
        if (blockMoving)
        {
            return;
        }

        if (!this.hasEnoughElementsForMovement)
            return;

        offset = Vector3.zero;
        // Only the drag component along the list's axis moves the list.
        offset[intAlignment] = touch.deltaWorldPosition[intAlignment];

        desiredPosition += offset;

        // Uses unscaled real time, so it works when timeScale is 0. Example: 3 units in 0.05 s
        // gives 60, above the flick threshold of 30.
        fingerVelocity = offset[intAlignment] / (Time.realtimeSinceStartup - previousRealTime);
        fingerDistance += offset[intAlignment];

        previousRealTime = Time.realtimeSinceStartup;
    }

    private void HandleObserverColliderEndMove(ObserverTouchPMGUI touch)
    {
        if (blockMoving)
        {
            return;
        }

        if (!this.hasEnoughElementsForMovement)
            return;

        // Snapping sets a new target before isMoving clears; ApplyPositionLerp then eases toward
        // it.
        SnapList();

        isMoving = false;
        fingerDistance = 0;
    }

    /// <summary>
    /// List movement using current movement mode
    /// </summary>
    private void MoveList()
    {
        this.ApplyPositionLerp();
        this.MoveElements();
    }

    /// <summary>
    /// Slide Mode movement
    /// </summary>
    private void MoveElements()
    {
        switch (this.slideMode)
        {
            case SlideMode.Together:
                this.MoveListTogether();
                break;
        }
    }

    /// <summary>
    /// List snapping using snapping mode
    /// </summary>
    private void SnapList()
    {
        switch (this.snapMode)
        {
            case SnapMode.CurrentPage:
                this.ClampPositionToPage();
                break;
            case SnapMode.ListBounds:
                this.ClampPositionToBounds();
                break;
        }
    }

    /// <summary>
    /// Position lerping
    /// </summary>
    private void ApplyPositionLerp()
    {
        this.CalculateMovementSpeed();
        float movementDistance = Mathf.Abs(parent.localPosition[intAlignment] - desiredPosition[intAlignment]);
        // The lerp factor is elapsed real time times slideSpeed, e.g. 0.016 s × 10 closes 16% of
        // the gap this frame. Vector3.Lerp clamps a factor above 1.
        if (movementDistance > 0.05f)
        {
            this.currentPosition = Vector3.Lerp(parent.localPosition, this.desiredPosition, (Time.realtimeSinceStartup - realTime) * this.slideSpeed);
        }
        else if(!this.isMoving){
            this.currentPosition = this.desiredPosition;           
        }
        // Fires on every frame of the last 2 units of settling, so listeners can receive the same
        // index several times.
        if(!this.isMoving && movementDistance < 2.0f && movementDistance > 0.05f)
        {
            OnFocusChange();
        }
        // Stored each frame so the next lerp factor uses only this frame's elapsed time.
        realTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Move all the elements together
    /// </summary>
    private void MoveListTogether()
    {
        // Writes the transform only when the value differs.
        if (this.parent.localPosition != this.currentPosition)
        {
            this.parent.localPosition = this.currentPosition;
        }

    }

    private void CalculateMovementSpeed()
    {
        float disOutOfBounds = this.PositionOutOfBoundsDistance(this.desiredPosition);
        this.slideSpeed = slideSpeedBase;
    }

    /// <summary>
    /// Used when snapping to element pages
    /// </summary>
    /// <returns>Distance of the position outside the movement bounds, 0 if it is inside</returns>
    private float PositionOutOfBoundsDistance(Vector3 position)
    {
        // Example: with a min of -350, a position of -400 returns 50.
        if (position[intAlignment] < this.sliderPositionMin)
        {
            return Mathf.Abs((position[intAlignment] - this.sliderPositionMin));
        }
        else if (position[intAlignment] > this.sliderPositionMax)
        {
            return Mathf.Abs((position[intAlignment] - this.sliderPositionMax));
        }
        return 0.0f;
    }

    /// <summary>
    /// Returns true when it clamped, so page snapping is skipped past the ends.
    /// </summary>
    private bool ClampPositionToBounds()
    {
        if (this.desiredPosition[intAlignment] < this.sliderPositionMin)
        {
            this.desiredPosition[intAlignment] = this.sliderPositionMin;
            return true;
        }
        else if (this.desiredPosition[intAlignment] > this.sliderPositionMax)
        {
            this.desiredPosition[intAlignment] = this.sliderPositionMax;
            return true;
        }
        return false;
    }


    private void ClampPositionToPage(){
        if (!ClampPositionToBounds())
        {
            // Without a flick, the list rounds to the nearest page.
            int indexOffset = CalculateCurrentElement();
            if (Mathf.Abs(fingerVelocity) > changeFingerVelocity)
            {
                indexOffset = startingFocusedElement + (int)Mathf.Sign(fingerVelocity);
                int fingerVelocityGlobalAlignment = (int)Mathf.Sign((-intDirection));
                // The index is flipped positive, clamped to 0..Count-1 and flipped back. With
                // intDirection 1, a start of -2 and a flick toward -1, the target is -3, or the
                // last page if fewer than 4 exist.
                indexOffset = Mathf.Clamp(indexOffset * (fingerVelocityGlobalAlignment), 0, elements.Count - 1) * fingerVelocityGlobalAlignment;
            }

            // Example: page -3 with a width of 175 gives a target of -525.
            desiredPosition[intAlignment] = indexOffset * visibleArea[intAlignment];
        }				
    }

    /// <summary>
    /// Called with the newest element's position, so the last element sets the far end.
    /// </summary>
    private void SetMovementBounds(float lastElementPosition){
        switch (this.snapMode)
        {
            //Sets the bounds based on element pages
            case SnapMode.CurrentPage:
                // CurrentPage bounds run from 0 to -last. With three 175-wide pages and
                // intDirection 1, the last is at 350, giving min -350 and max 0.
                if(intDirection < 0){
                    this.sliderPositionMax = -lastElementPosition;
                    this.sliderPositionMin = 0;
                }else{
                    this.sliderPositionMax = 0;
                    this.sliderPositionMin = -lastElementPosition;
                }
                               
                break;

            //Sets the bounds based on the slider moving through the list
            case SnapMode.ListBounds:
                if(intDirection < 0){
                    // ListBounds limits keep the first and last elements' outer edges at the
                    // visible area's edges instead of at page centres.
                    this.sliderPositionMin = (VisibleArea[intAlignment] / 2) +
                        ((intDirection) * (this.elements[0].Size[intAlignment] / 2.0f));

                    this.sliderPositionMax = -lastElementPosition - (VisibleArea[intAlignment] / 2) -
                        ((intDirection) * (this.elements[elements.Count - 1].Size[intAlignment] / 2.0f));
                }else{
                    this.sliderPositionMax = -(VisibleArea[intAlignment] / 2) +
                        ((intDirection) * (this.elements[0].Size[intAlignment] / 2.0f));

                    this.sliderPositionMin = -lastElementPosition + (VisibleArea[intAlignment] / 2) -
                        ((intDirection) * (this.elements[elements.Count - 1].Size[intAlignment] / 2.0f));
                }
                break;
        }
    }

    /// <summary>
    /// Sets if the movement of the list if possible
    /// if list is empty, or we deamd the mevement to be pointless
    /// </summary>
    private void SetMovementBlock(){
        switch (this.snapMode)
        {
            case SnapMode.CurrentPage:
                // Paging needs at least two pages.
                this.hasEnoughElementsForMovement = (this.elements.Count > 1); //we don't move them if there is not enough elements for a meaningfull movement
                break;
            case SnapMode.ListBounds:

                if(this.elements.Count > 0)
                {
                    ListElementPMGUI firstElement = this.elements[0];
                    ListElementPMGUI lastElement = this.elements[elements.Count - 1];
                    // Centre distance plus both half sizes, outer edge to outer edge. Example:
                    // centres 0 and 120 with sizes 40 give 160, which does not move in a 175 area.
                    float movementRange = Mathf.Abs(elements[0].transform.localPosition[intAlignment] - elements[elements.Count - 1].transform.localPosition[intAlignment]) +
                        firstElement.Size[intAlignment] / 2 + lastElement.Size[intAlignment] / 2;
                    
                    this.hasEnoughElementsForMovement = (movementRange > this.VisibleArea[intAlignment]);
                }else{
                    // An empty list never moves.
                    this.hasEnoughElementsForMovement = false;
                }

                break;
        }
    }

    public int CalculateCurrentElement(){
        // Signed page index. With page width 175, a position of -260 rounds to -1.
        return Mathf.RoundToInt(desiredPosition[intAlignment] / visibleArea[intAlignment]);
    }
    #endregion

    #region Methods Public

    /// <summary>
    /// Adds a element to the list.
    /// </summary>
    /// <param name="element">Element.</param>
    public void AddElement(ListElementPMGUI element)
    {
        // Elements live under Parent, so moving Parent slides them all.
        element.transform.parent = this.parent;
        Vector3 elementPosition = Vector3.forward*depthElementOffset;

        switch (this.snapMode)
        {

            case SnapMode.CurrentPage:
                // CurrentPage spaces elements one page width apart whatever their size. The third
                // element sits at 350 × intDirection.
                elementPosition[intAlignment] = (visibleArea[intAlignment]) * elements.Count * intDirection;
                break;
            case SnapMode.ListBounds:

                if(this.elements.Count == 0)
                {
                    elementPosition[intAlignment] = 0;
                }else{
                    ListElementPMGUI lastElement = this.elements[elements.Count - 1];
                    // Centre gap = half the last size + margin + half the new size. Sizes 40 and
                    // 60 with a margin of 1 give 51.
                    elementPosition[intAlignment] = lastElement.transform.localPosition[intAlignment] + ((lastElement.Size[intAlignment] / 2) + this.elementMargin + (element.Size[intAlignment] / 2)) * intDirection;
                }                
                break;
        }
        // Added before the bounds and block are computed, since both read Count and the last
        // element.
        this.elements.Add(element);
        this.SetMovementBounds(elementPosition[intAlignment]);
        element.transform.localPosition = elementPosition;
        this.SetMovementBlock();
        // The element takes the list's layer so its colliders share the list's layer.
        UtilPMGUI.MoveToLayer(element.transform, gameObject.layer);
        // Drags that start on the element's own observer colliders also move the list.
        this.SetUpElementsColliders(element);

        // Every add jumps the list back to its start end without animation.
        this.ResetSliderPlacement();
        OnElementAdded(element);
    }

    /// <summary>
    /// Sets the position of the Slider so that it is clamped to the set bounds without lerping
    /// </summary>
    private void ResetSliderPlacement(){
        // The start end is min for negative intDirection and max otherwise; in CurrentPage both
        // are 0.
        if(this.intDirection < 0){
            this.currentPosition[this.intAlignment] = this.sliderPositionMin;
            this.desiredPosition[this.intAlignment] = this.sliderPositionMin;
        }else{
            this.currentPosition[this.intAlignment] = this.sliderPositionMax;
            this.desiredPosition[this.intAlignment] = this.sliderPositionMax;
        }
        this.MoveList();
    }

    /// <summary>
    /// Moves the slider to a desired element, animated unless movement is blocked
    /// </summary>
    public void SetCurrentElement(int element){
        // When movement is blocked, the jump still happens, but instantly.
        if(blockMoving){
            SetCurrentElement(element, false);
        }else{
            SetCurrentElement(element, true);
        }

    }

    public void SetCurrentElement(int element, bool animate)
    {
        // Clamped to a valid page, then signed. Asking for 5 with 3 elements gives 2, then -2 when
        // intDirection is 1.
        element = Mathf.Clamp(element, 0, elements.Count - 1) * -intDirection;

        desiredPosition[intAlignment] = element * visibleArea[intAlignment];
        // BeginMove is raised for programmatic moves too.
        OnBeginMove();

        // When animated, ApplyPositionLerp eases toward the new target over the next frames.
        if(!animate){
            this.currentPosition[intAlignment] = desiredPosition[intAlignment];
            MoveElements();
            OnFocusChange();
        }
    }

    public void SwitchToElementByOne(int direction){
        // Mathf.Sign(0) is 1, so a direction of 0 steps forward.
        SetCurrentElement(Mathf.Abs(CalculateCurrentElement()) + (int)Mathf.Sign(direction));
    }
    #endregion

    #region Meta methods
    /// <summary>
    /// Clears the list of elements.
    /// </summary>
    public void ClearList()
    {
        foreach (ListElementPMGUI element in elements)
        {
            // Destroy takes effect at the end of the frame, so the objects still exist until then.
            Destroy(element.gameObject);
        }
        // Position returns to 0 and the empty list stops moving; the movement bounds are left as
        // they were until the next AddElement.
        desiredPosition[intAlignment] = currentPosition[intAlignment] = 0;
        elements.Clear();
        this.SetMovementBlock();
        this.MoveElements();
        OnListCleared();
    }
    #endregion

    #region Collider
    /// <summary>
    /// Setup the  elements colliders.
    /// </summary>
    /// <param name="element">Element.</param>
    private void SetUpElementsColliders(ListElementPMGUI element)
    {
        ObserverColliderPMGUI[] childObjs = element.GetComponentsInChildren<ObserverColliderPMGUI>();

        for (int i = 0; i < childObjs.Length; i++)
        {
            this.SetColliderEvents(childObjs[i]);
        }
    }

    public void DisconnectElementsColliders(ListElementPMGUI element)
    {
        ObserverColliderPMGUI[] childObjs = element.GetComponentsInChildren<ObserverColliderPMGUI>();
        
        for (int i = 0; i < childObjs.Length; i++)
        {
            this.RemoveColliderEvents(childObjs[i]);
        }
    }

    /// <summary>
    /// Create blocking colliders.
    /// Colliders that are created to block movement of other lists in the same space on the screen
    /// </summary>
    private void CreateBlockingColliders()
    {
        GameObject blockingColliders = new GameObject("CollisionBlockers");
        blockingColliders.transform.parent = this.transform;
        blockingColliders.transform.localPosition = Vector3.zero;
        blockingColliders.transform.localRotation = Quaternion.identity;
        blockingColliders.transform.localScale = Vector3.one;
        CreateBlockers(blockingColliders.transform);
        this.SetBlockers();

    }

    private void CreateBlockers(Transform parent)
    {
        // Exactly two blockers, one on each side along the list's axis.
        this.blockingColliders = new BoxCollider[2];
        // sides
        for (int i = 0; i < this.blockingColliders.Length; i++)
        {
            // Each blocker carries its own observer collider to catch touches outside the visible
            // area; none is subscribed to this list's handlers.
            GameObject blockerObject = new GameObject("CollisionBlocker" + (i + 1), new System.Type[] {typeof(BoxCollider), typeof(ObserverColliderPMGUI)});
            blockerObject.layer = gameObject.layer;
            blockerObject.transform.parent = parent;
            blockerObject.transform.localPosition = Vector3.zero;
            blockerObject.transform.localRotation = Quaternion.identity;
            blockerObject.transform.localScale = Vector3.one;

            this.blockingColliders[i] = blockerObject.GetComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// Sets the blockers to occupy the space that is not inside the list visisble area
    /// </summary>
    private void SetBlockers()
    {
        // orthographicSize is half the screen height in world units. Multiplied by the aspect
        // ratio, it gives half the width.
        float camSize = DragObserverPMGUI.Instance.Cam.orthographicSize;
        if(this.alignment == AlignmentPMGUI.Horizontal){
            camSize *= (float)Screen.width / Screen.height;
        }
        // Gap from the screen edge to the area edge, taking localPosition as an offset from the
        // screen centre. Example: half-size 160, x 10, area 175 gives a left gap of 82.5 and a
        // right gap of 62.5.
        float blockSizeLeftDown = camSize + this.transform.localPosition[this.intAlignment] - VisibleArea[this.intAlignment]/2;//left
        float blockSizeRightUp = camSize - this.transform.localPosition[this.intAlignment] - VisibleArea[this.intAlignment]/2; //right

        // The other axis index, 1 for 0 and 0 for 1.
        int notIntAlignment = (this.intAlignment + 1 ) % 2;
        Vector3 sizeOne = new Vector3();
        sizeOne[this.intAlignment] = blockSizeLeftDown;
        // Blockers span only the visible area's extent on the other axis.
        sizeOne[notIntAlignment] = VisibleArea[notIntAlignment];
        Vector3 sizeTwo = new Vector3();
        sizeTwo[this.intAlignment] = blockSizeRightUp;
        sizeTwo[notIntAlignment] = VisibleArea[notIntAlignment];

        this.blockingColliders[0].size = sizeOne;
        this.blockingColliders[1].size = sizeTwo;

        // Blocker 0 takes the left or lower gap, so it goes on the negative side on both axes.
        int modifier = -1;

        Vector3 offset = Vector3.zero;
        // Moves the blockers 0.9 further along negative z than the list itself.
        offset.z = -0.9f;
        // Blocker centre = half its size + half the area, so its inner edge meets the area edge.
        // Example: 41.25 + 87.5 = 128.75.
        offset[this.intAlignment] = modifier * ((this.blockingColliders[0].size[intAlignment]/ 2) + this.VisibleArea[this.intAlignment]/2);
        offset[notIntAlignment] = 0;

        this.blockingColliders[0].transform.localPosition = offset;

        offset[this.intAlignment] = -1 * modifier * ((this.blockingColliders[1].size[intAlignment]/2) + this.VisibleArea[this.intAlignment]/2);
        offset[notIntAlignment] = 0;
        this.blockingColliders[1].transform.localPosition = offset;



    }

    /// <summary>
    /// Sets us the slider colliders with the correct event listeners
    /// </summary>
    private void SetupColliders()
    {
        this.observerCollider = this.GetComponent<ObserverColliderPMGUI>();
        this.observerCollider.registerInAreaOnly = false;
        this.SetColliderEvents(this.observerCollider);
    }

    private void SetColliderEvents(ObserverColliderPMGUI collider)
    {
        collider.registerInAreaOnly = false;
        collider.BeginMove += HandleObserverColliderBeginMove;
        collider.Moving += HandleObserverColliderMoving;
        // Each call adds another subscription, which RemoveColliderEvents removes.
        collider.EndMove += HandleObserverColliderEndMove;   
    }


    public void RemoveColliderEvents(ObserverColliderPMGUI collider)
    {
        collider.BeginMove -= HandleObserverColliderBeginMove;
        collider.Moving -= HandleObserverColliderMoving;
        collider.EndMove -= HandleObserverColliderEndMove;   
    }
    #endregion

    #region Set methods
    /// <summary>
    /// Sets the box collider size to the visibleArea size so it matches
    /// </summary>
    private void SetBoxCollider()
    {
        // The box is flat: zero depth, centred on the list.
        this.BoxCol.size = new Vector3(visibleArea.x, visibleArea.y, 0);
        this.BoxCol.center = Vector3.zero;
    }

    private void SetIntEnums()
    {
        // The enum value is used directly as the axis index.
        this.intAlignment = (int)this.alignment;
        if(this.alignment == AlignmentPMGUI.Horizontal)
        {
            this.intDirection = (int)this.direction;
        }else{
            // For Vertical the sign is inverted, and everything reading intDirection sees the
            // flipped value.
            this.intDirection = -(int)this.direction;
        }
    }

    /// <summary>
    /// Creates the parent.
    /// </summary>
    private void CreateParent()
    {
        // Only this child moves when sliding; this object, its collider and the blockers stay put.
        GameObject parentObject = new GameObject("Parent");
        parentObject.transform.parent = this.transform;
        parentObject.transform.localPosition = Vector3.zero;
        parent = parentObject.transform;
    }
    #endregion
}
