using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ListsTests : SceneTest
{
    /// <summary>The list's fields are set while it is inactive, as a scene sets them before Awake.</summary>
    private static SlideListPMGUI CreateList(AlignmentPMGUI alignment = AlignmentPMGUI.Horizontal,
        DirectionPMGUI direction = DirectionPMGUI.Forward, SlideListPMGUI.SnapMode snapMode = SlideListPMGUI.SnapMode.CurrentPage)
    {
        GameObject listGO = new GameObject("SlideList");
        // AddComponent wakes a behaviour at once only on an active object, so turning the object
        // off first delays the wake; SetActive(true) below then wakes the list with alignment,
        // direction and snap mode already set.
        listGO.SetActive(false);
        SlideListPMGUI list = listGO.AddComponent<SlideListPMGUI>();
        list.alignment = alignment;
        list.direction = direction;
        list.snapMode = snapMode;
        listGO.SetActive(true);
        return list;
    }

    private static GameObject CreateItem(string name, Transform parent, float width, float height)
    {
        GameObject item = new GameObject(name, typeof(MeshRenderer), typeof(BoundsObjectPMGUI));
        item.GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        // A null parent leaves the item at the root, as the grid test needs for loose items.
        item.transform.parent = parent;
        return item;
    }

    /// <summary>A plain list manager whose children, one a page, have the given widths.</summary>
    private static ListManagerPMGUI CreateManager(SlideListPMGUI list, params float[] widths)
    {
        ListManagerPMGUI manager = new GameObject("ListManager").AddComponent<ListManagerPMGUI>();
        manager.list = list;
        for (int i = 0; i < widths.Length; i++)
            CreateItem("page" + i, manager.transform, widths[i], 40);
        return manager;
    }

    [Fact]
    public void AGridListPagesItsItemsSlidesUnderTheFingerAndClipsToTheList()
    {
        SlideListPMGUI list = CreateList();
        Material[] materials = { new Material(), new Material() };
        ListClippingPMGUI clipping = list.gameObject.AddComponent<ListClippingPMGUI>();
        clipping.list = list;
        clipping.elementMaterials = materials;
        GridListManagerPMGUI manager = new GameObject("GridListManager").AddComponent<GridListManagerPMGUI>();
        manager.list = list;
        // The items are created from item9 down to item0, yet the pages must list them from item0
        // up, so the order checked does not follow the order of creation.
        for (int i = 9; i >= 0; i--)
            CreateItem("item" + i, manager.transform, 40, 40);
        List<int> focus = new List<int>();
        list.FocusChange += page =>
        {
            // Only records a page when it differs from the last one recorded, so repeated events
            // for the same page count once.
            if (focus.Count == 0 || focus.Last() != page)
                focus.Add(page);
        };
        Host.RunFrame();

        // Ten 40-by-40 items at eight a page give two pages, the second holding item8 and item9.
        Assert.Equal(2, list.elements.Count);
        List<GameObject> first = list.elements[0].GetComponent<GridPMGUI>().Elements;
        Assert.Equal(new[] { "item0", "item1", "item2", "item3", "item4", "item5", "item6", "item7" }, first.Select(item => item.name));
        Assert.Equal(new[] { "item8", "item9" }, list.elements[1].GetComponent<GridPMGUI>().Elements.Select(item => item.name));
        // With four columns in 175 and two rows in 118, the leftover is spread so that each cell
        // is 43.75 by 59; the first centre is -87.5 + 21.875 = -65.625 and the rows sit at ±29.5.
        Assert.Equal(new Vector2(-65.625f, 29.5f), (Vector2)first[0].transform.localPosition);
        Assert.Equal(new Vector2(65.625f, -29.5f), (Vector2)first[7].transform.localPosition);
        // The second page lies one visible width, 175, to the right of the first.
        Assert.Equal(175f, list.elements[1].transform.localPosition.x);

        // A 100-unit drag to the left is more than half of 175, so the list settles one page over
        // at -175.
        Drag(new Vector2(20, 0), new Vector2(-100, 0));
        Assert.Equal(-175f, list.parent.localPosition.x);
        // A single quick step back to the right counts as a flick and returns the list to page 0.
        Drag(new Vector2(-20, 0), new Vector2(20, 0), steps: 1, restFrames: 0);
        Assert.Equal(0f, list.parent.localPosition.x);
        // A drag to the right from page 0 goes past the start, so the list comes back to 0.
        Drag(Vector2.zero, new Vector2(60, 0));
        Assert.Equal(0f, list.parent.localPosition.x);
        Assert.Equal(new[] { 0, 1, 0 }, focus);

        // Both materials get the same rectangle: x and y from the list's position, z and w from
        // the visible area.
        Assert.All(materials, material => Assert.Equal(new Vector4(0, 0, 175, 118), material.GetVector("_ClipRect")));
        list.transform.position = new Vector3(10, 20, 0);
        Host.RunFrame();
        Assert.Equal(new Vector4(10, 20, 175, 118), materials[0].GetVector("_ClipRect"));
    }

    [Fact]
    public void ADragSnapsToTheNearestPageAndAFlickMovesOnePageFromWhereItBegan()
    {
        SlideListPMGUI list = CreateList();
        CreateManager(list, 100, 100, 100);
        Host.RunFrame();

        // An 80-unit drag is less than half of the 175 page step, so the list snaps back to page
        // 0.
        Drag(new Vector2(20, 0), new Vector2(-80, 0));
        Assert.Equal(0f, list.parent.localPosition.x);
        // 300 units over ten steps with no rest frames is a fast drag, yet it moves only one page
        // from where it began.
        Drag(new Vector2(20, 0), new Vector2(-300, 0), steps: 10, restFrames: 0);
        Assert.Equal(-175f, list.parent.localPosition.x);
        // A press with no movement leaves the list where it is.
        Drag(new Vector2(20, 0), Vector2.zero, steps: 0, restFrames: 0);
        Assert.Equal(-175f, list.parent.localPosition.x);
        // A single short, fast step is a flick to the next page, -350; the same flick again stays
        // there because page 2 is the last.
        Drag(new Vector2(20, 0), new Vector2(-20, 0), steps: 1, restFrames: 0);
        Assert.Equal(-350f, list.parent.localPosition.x);
        Drag(new Vector2(20, 0), new Vector2(-20, 0), steps: 1, restFrames: 0);
        Assert.Equal(-350f, list.parent.localPosition.x);
    }

    [Theory]
    [InlineData(AlignmentPMGUI.Horizontal, DirectionPMGUI.Forward)]
    [InlineData(AlignmentPMGUI.Horizontal, DirectionPMGUI.Backward)]
    [InlineData(AlignmentPMGUI.Vertical, DirectionPMGUI.Forward)]
    [InlineData(AlignmentPMGUI.Vertical, DirectionPMGUI.Backward)]
    public void PagesLieAlongTheDirectionAndDragsPastEitherEndComeBack(AlignmentPMGUI alignment, DirectionPMGUI direction)
    {
        SlideListPMGUI list = CreateList(alignment, direction);
        CreateManager(list, 100, 100, 100);
        Host.RunFrame();
        // The axis index is taken from the enum, so Horizontal reads x and Vertical reads y of
        // every vector below.
        int axis = (int)alignment;
        float page = list.VisibleArea[axis];
        // The direction's int value is used as the sign; for a vertical list it is negated, so the
        // same direction runs the opposite way along y.
        float sign = alignment == AlignmentPMGUI.Horizontal ? (int)direction : -(int)direction;
        Vector2 along = new Vector2();
        along[axis] = sign;

        // Pages sit one visible length apart along the signed axis, so page 2 is at twice that
        // length.
        Assert.Equal(2 * page * sign, list.elements[2].transform.localPosition[axis]);
        // 60 units against the direction goes past the first page and must come back to 0.
        Drag(Vector2.zero, along * 60);
        Assert.Equal(0f, list.parent.localPosition[axis]);
        // Three pages' worth of drag stops at the last page rather than past it.
        Drag(Vector2.zero, along * (-3 * page));
        Assert.Equal(-2 * page * sign, list.parent.localPosition[axis]);
        // A further drag past the last page comes back to it.
        Drag(Vector2.zero, along * (-60));
        Assert.Equal(-2 * page * sign, list.parent.localPosition[axis]);
    }

    [Fact]
    public void SetCurrentElementSwitchToElementByOneAndClearListMoveTheList()
    {
        SlideListPMGUI list = CreateList();
        CreateManager(list, 100, 100, 100);
        Host.RunFrame();
        List<int> focus = new List<int>();
        list.FocusChange += focus.Add;

        // With false the list jumps at once and reports page 2 in the same call.
        list.SetCurrentElement(2, false);
        Assert.Equal(-350f, list.parent.localPosition.x);
        Assert.Equal(2, focus.Last());
        list.SetCurrentElement(0);
        Host.RunFrame();
        // One frame after the animated SetCurrentElement(0) the list is strictly between the two
        // pages, which shows the move is spread over frames.
        Assert.InRange(list.parent.localPosition.x, -349f, -1f);
        Host.RunFor(2f);
        Assert.Equal(0f, list.parent.localPosition.x);
        Assert.Equal(0, focus.Last());

        // Both calls move one page from the current one and finish within the two seconds run.
        list.SwitchToElementByOne(1);
        Host.RunFor(2f);
        Assert.Equal(-175f, list.parent.localPosition.x);
        list.SwitchToElementByOne(-1);
        Host.RunFor(2f);
        Assert.Equal(0f, list.parent.localPosition.x);
        // An index past the end stops at the last page, -350.
        list.SetCurrentElement(7, false);
        Assert.Equal(-350f, list.parent.localPosition.x);

        bool cleared = false;
        list.ListCleared += () => cleared = true;
        GameObject firstPage = list.elements[0].gameObject;
        list.ClearList();
        Assert.True(cleared);
        Assert.Empty(list.elements);
        Assert.Equal(0f, list.parent.localPosition.x);
        // ClearList uses the deferred Object.Destroy, so the page object is still alive in this
        // frame and compares equal to null only after the next frame.
        Assert.False(firstPage == null);
        Host.RunFrame();
        Assert.True(firstPage == null);
    }

    [Fact]
    public void MatchListWidthToScreenResizesTheListItsColliderAndItsBlockers()
    {
        SlideListPMGUI list = CreateList();
        ListManagerPMGUI manager = CreateManager(list, 100, 100);
        manager.matchListWidthToScreen = true;
        manager.widthMargin = 10;
        Vector2 changed = Vector2.zero;
        list.ListVisibleAreaChanged += area => changed = area;
        Host.RunFrame();

        // With widthMargin 10 the list is 460 wide and keeps the default height of 118; the event
        // receives the same value.
        Assert.Equal(new Vector2(460, 118), list.VisibleArea);
        Assert.Equal(list.VisibleArea, changed);
        // Index 0 is the list's own collider, sized to the visible area; indices 1 and 2 are the
        // blockers on either side.
        BoxCollider[] colliders = list.GetComponentsInChildren<BoxCollider>();
        Assert.Equal(new Vector3(460, 118, 0), colliders[0].size);
        Assert.Equal(new Vector3(10, 118, 0), colliders[1].size);
        // Each blocker is widthMargin wide and sits at ±(460 / 2 + 10 / 2) = ±235, just outside
        // the list edge and 0.9 nearer the camera.
        Assert.Equal(new Vector3(-235, 0, -0.9f), colliders[1].transform.localPosition);
        Assert.Equal(new Vector3(235, 0, -0.9f), colliders[2].transform.localPosition);
        // The page step follows the new width, so page 1 is at 460.
        Assert.Equal(460f, list.elements[1].transform.localPosition.x);
    }

    [Fact]
    public void EachBlockerCoversTheGapOnItsOwnSideOfAListOffCentre()
    {
        SlideListPMGUI list = CreateList();
        list.transform.localPosition = new Vector3(40, 0, 0);
        SlideListPMGUI vertical = CreateList(AlignmentPMGUI.Vertical);
        vertical.transform.localPosition = new Vector3(0, 30, 0);
        Host.RunFrame();
        // The areas are set after the first frame, so the blockers must follow a change made after
        // Awake.
        list.VisibleArea = new Vector2(240, 118);
        vertical.VisibleArea = new Vector2(175, 100);
        int blockerBegan = 0;
        // Index 1 is the blocker on the left of the horizontal list.
        list.GetComponentsInChildren<ObserverColliderPMGUI>()[1].BeginMove += touch => blockerBegan++;

        // A press at -200 lands on the left blocker, and its BeginMove fires exactly once.
        Drag(new Vector2(-200, 0), Vector2.zero, steps: 1, restFrames: 0);
        Assert.Equal(1, blockerBegan);
        BoxCollider[] colliders = list.GetComponentsInChildren<BoxCollider>();
        // The expected centres are the midpoints of the gaps between the list edges and x = ±240:
        // the list spans -80 to 160, so the left gap is centred at -160, which is -200 relative to
        // the list at 40, and the right gap at 200, which is 160 relative to it.
        Assert.Equal(new Vector3(-200, 0, -0.9f), colliders[1].transform.localPosition);
        Assert.Equal(new Vector3(160, 0, -0.9f), colliders[2].transform.localPosition);
        // The vertical list's lower blocker sits below it along y at -120 from the list's centre.
        Assert.Equal(new Vector3(0, -120, -0.9f), vertical.GetComponentsInChildren<BoxCollider>()[1].transform.localPosition);
    }

    [Fact]
    public void AListBoundsListWhoseItemsFitDoesNotMove()
    {
        SlideListPMGUI list = CreateList(snapMode: SlideListPMGUI.SnapMode.ListBounds);
        // 100 + 10 + 120 = 230 fits inside 300, so there is nothing to scroll and a drag must
        // leave the list still.
        list.visibleArea = new Vector2(300, 118);
        list.elementMargin = 10;
        CreateManager(list, 100, 120);
        Host.RunFrame();
        float start = list.parent.localPosition.x;

        Drag(Vector2.zero, new Vector2(-10, 0));
        Assert.Equal(start, list.parent.localPosition.x);
    }

    [Fact]
    public void ListBoundsModeSpacesElementsBySizeAndKeepsTheOuterEdgesInTheArea()
    {
        SlideListPMGUI list = CreateList(snapMode: SlideListPMGUI.SnapMode.ListBounds);
        CreateManager(list, 40, 60, 100);
        Host.RunFrame();

        // Centres are spaced by half of each width plus a gap of 1: 20 + 30 + 1 = 51, then 51 + 30
        // + 50 + 1 = 132.
        Assert.Equal(new[] { 0f, 51f, 132f }, list.elements.Select(element => element.transform.localPosition.x));
        // The content spans -20 to 182; at -67.5 its left edge is at -87.5, the left edge of the
        // 175-wide area.
        Assert.Equal(-67.5f, list.parent.localPosition.x);
        Drag(Vector2.zero, new Vector2(-300, 0));
        // Dragging far left stops when the right edge 182 - 94.5 = 87.5 meets the area's right
        // edge.
        Assert.Equal(-94.5f, list.parent.localPosition.x);
        Drag(Vector2.zero, new Vector2(300, 0));
        Assert.Equal(-67.5f, list.parent.localPosition.x);
    }

    [Fact]
    public void AGridFitsWholeCellsSpreadsTheLeftoverAndFillsRowByRow()
    {
        GridPMGUI grid = new GameObject("grid").AddComponent<GridPMGUI>();
        grid.Size = new Vector2(175, 118);
        // No cell size has been set yet, so the grid can hold nothing.
        Assert.Equal(0, grid.GridCapacity);
        grid.GridCellSize = new Bounds(Vector3.zero, new Vector3(40, 40, 0));
        // floor(175 / 40) = 4 columns times floor(118 / 40) = 2 rows gives 8.
        Assert.Equal(8, grid.GridCapacity);

        GameObject[] items = Enumerable.Range(0, 9).Select(i => CreateItem("item" + i, null, 40, 40)).ToArray();
        // This renderer's box is offset 5 from its pivot, so the grid must place the box, not the
        // pivot, in the cell.
        items[5].GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(5, 5, 0), new Vector3(40, 40, 0));
        foreach (GameObject item in items)
            grid.AddElement(item);
        Assert.Equal(new Vector2(-65.625f, 29.5f), (Vector2)items[0].transform.position);
        // Item 5 falls in the second column of the second row, and its pivot is moved back by the
        // 5-unit offset so the box's centre sits on the cell's centre.
        Assert.Equal(new Vector2(-21.875f - 5, -29.5f - 5), (Vector2)items[5].transform.position);
        // The ninth item does not fit into the eight cells and is left without a parent.
        Assert.Null(items[8].transform.parent);
        Assert.Equal(8, grid.Elements.Count);

        // The margin only counts when the cell size is set again; 50-wide cells give floor(175 /
        // 50) = 3 columns, so 6 cells.
        grid.elementMargin = new Vector2(10, 0);
        grid.GridCellSize = new Bounds(Vector3.zero, new Vector3(40, 40, 0));
        Assert.Equal(6, grid.GridCapacity);
        // A 200-wide cell fits no column in 175, so the capacity is 0.
        grid.GridCellSize = new Bounds(Vector3.zero, new Vector3(200, 40, 0));
        Assert.Equal(0, grid.GridCapacity);

        SlideListPMGUI list = CreateList();
        GridListManagerPMGUI manager = new GameObject("GridListManager").AddComponent<GridListManagerPMGUI>();
        manager.list = list;
        // One item larger than a page gives no page at all.
        CreateItem("big", manager.transform, 200, 200);
        Host.RunFrame();
        Assert.Empty(list.elements);
    }

    [Fact]
    public void BoundsAreMeasuredTheWayTheChosenModeSays()
    {
        GameObject root = new GameObject("root", typeof(MeshRenderer), typeof(BoxCollider), typeof(BoundsObjectPMGUI));
        // The root's renderer spans x 0 to 20, the child's 40 to 60, and the collider 50 by 10 is
        // centred at x 10.
        root.transform.position = new Vector3(10, 0, 0);
        root.GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(20, 20, 0));
        root.GetComponent<BoxCollider>().size = new Vector3(50, 10, 0);
        GameObject child = CreateItem("child", root.transform, 20, 20);
        child.transform.localPosition = new Vector3(40, 0, 0);
        BoundsObjectPMGUI bounds = root.GetComponent<BoundsObjectPMGUI>();
        BoundsObjectPMGUI childBounds = child.GetComponent<BoundsObjectPMGUI>();

        bounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.AllRenderers;
        // All renderers together span 0 to 60, so the centre is 30; the offset is the position 10
        // minus that centre, -20.
        Assert.Equal(new Bounds(new Vector3(30, 0, 0), new Vector3(60, 20, 0)), bounds.Bounds);
        Assert.Equal(new Vector3(-20, 0, 0), bounds.TransformOffset);
        bounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.MainRenderer;
        Assert.Equal(new Bounds(new Vector3(10, 0, 0), new Vector3(20, 20, 0)), bounds.Bounds);
        bounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.SelectedRenderers;
        bounds.renderers = new[] { child.GetComponent<MeshRenderer>() };
        Assert.Equal(new Bounds(new Vector3(50, 0, 0), new Vector3(20, 20, 0)), bounds.Bounds);
        bounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.MainCollider;
        Assert.Equal(new Bounds(new Vector3(10, 0, 0), new Vector3(50, 10, 0)), bounds.Bounds);
        bounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.BoundsObjects;
        childBounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.MainRenderer;
        GameObject other = CreateItem("other", null, 10, 10);
        other.transform.position = new Vector3(-20, 0, 0);
        bounds.boundsObjects = new[] { childBounds, other.GetComponent<BoundsObjectPMGUI>() };
        // The child's renderer spans 40 to 60 and the other item -25 to -15, so together -25 to
        // 60: centre 17.5, size 85.
        Assert.Equal(new Bounds(new Vector3(17.5f, 0, 0), new Vector3(85, 20, 0)), bounds.Bounds);

        // The child has no BoxCollider, so collider mode gives it a zero offset.
        childBounds.boundsMode = BoundsObjectPMGUI.BoundsCalculation.MainCollider;
        Assert.Equal(Vector3.zero, childBounds.TransformOffset);
    }

    [Fact]
    public void ADragReachesOnlyTheObserverOfTheNearestColliderItStartsOn()
    {
        SlideListPMGUI list = CreateList();
        CreateManager(list, 100, 100, 100);
        Host.RunFrame();
        // Index 2 is the blocker to the right of the list.
        ObserverColliderPMGUI blocker = list.GetComponentsInChildren<ObserverColliderPMGUI>()[2];
        int blockerBegan = 0;
        blocker.BeginMove += touch => blockerBegan++;

        // The press at 150 lies beyond the list's half-width of 87.5, so only the blocker gets the
        // drag and the list stays on page 0.
        Drag(new Vector2(150, 0), new Vector2(-200, 0));
        Assert.Equal(1, blockerBegan);
        Assert.Equal(0f, list.parent.localPosition.x);

        GameObject pad = new GameObject("pad", typeof(BoxCollider), typeof(ObserverColliderPMGUI));
        // At z -1 the pad is met first by the ray along +z, so it takes the press ahead of the
        // list.
        pad.transform.position = new Vector3(0, 0, -1);
        pad.GetComponent<BoxCollider>().size = new Vector3(40, 40, 0);
        ObserverColliderPMGUI observer = pad.GetComponent<ObserverColliderPMGUI>();
        List<float> moves = new List<float>();
        int ended = 0;
        observer.Moving += touch => moves.Add(touch.deltaWorldPosition.x);
        observer.EndMove += touch => ended++;

        Drag(Vector2.zero, new Vector2(-150, 0), steps: 15, restFrames: 0);
        Assert.Equal(0f, list.parent.localPosition.x);
        // The expected two moves fit 15 even steps of -10 on a pad spanning -20 to 20: the pad's
        // Moving fires only for the steps that stay on it, then EndMove fires once.
        Assert.Equal(new[] { -10f, -10f }, moves);
        Assert.Equal(1, ended);
    }
}
