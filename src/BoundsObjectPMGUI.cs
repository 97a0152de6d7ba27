using UnityEngine;

/// <summary>
/// Used for calculating the the bounds and transform offset of any given gameObject.
/// The bounds of an object can be calculated used in different ways using BoundsCalculation enum
/// </summary>
public class BoundsObjectPMGUI : MonoBehaviour
{
    /// <summary>
    /// Selects how CalculateBounds measures this object; each value is handled by the switch in
    /// CalculateBounds.
    /// </summary>
    public enum BoundsCalculation
    {
        AllRenderers,
        MainRenderer,
        SelectedRenderers,
        MainCollider,
        BoundsObjects
    }

    public BoundsCalculation boundsMode;
    public MeshRenderer[] renderers;
    public BoundsObjectPMGUI[] boundsObjects;

    private bool isInitialized = false;

    private Vector3 transformOffset = Vector3.zero;
    /// <summary>
    /// Transform offset from the last measured bounds
    /// </summary>
    /// <value>TransformOffset</value>
    public Vector3 TransformOffsetLast
    {
        get
        {
            // Reuses the bounds from the last CalculateBounds call (Init, Bounds or
            // TransformOffset) without measuring again. Zeroing z keeps the offset in the XY
            // plane.
            this.transformOffset = this.transform.position - this.bounds.center;
            transformOffset.z = 0.0f;
            return this.transformOffset;
        }       
    }

    private Bounds bounds;
    /// <summary>
    /// Retrieves the bounds of the object, using the boundsMode selected for calculations
    /// </summary>
    /// <value>The bounds.</value>
    public Bounds Bounds
    {
        get
        {
            // Bounds are measured again on every read, so the chosen mode's cost is paid on each
            // access.
            this.CalculateBounds();
            return this.bounds;
        }
    }
    /// <summary>
    /// Transform offset calculated from the bounds.center and object position (can also be used to find the local offset to the mesh)
    /// </summary>
    /// <value>The transform offset.</value>
    public Vector3 TransformOffset
    {
        get
        {
            this.CalculateBounds();
            // default(Bounds) is the value until a mode assigns it, so an unmeasured object
            // reports no offset.
            if (this.bounds != default(Bounds))
            {
                this.transformOffset = this.transform.position - this.bounds.center;
                transformOffset.z = 0.0f;
                return this.transformOffset;
            }
            return Vector3.zero;
        }
    }

    protected virtual void Start()
    {
        this.Init();
    }

    void OnDrawGizmosSelected()
    {
        UtilPMGUI.DrawBounds(this.bounds, Color.blue);
    }

    /// <summary>
    /// Public initilization. Can be used if the object needs to be initilized by others before usage.
    /// </summary>
    public void Init()
    {
        // The guard lets other scripts call Init early without Start measuring a second time.
        if (!this.isInitialized)
        {
            this.InitRenderers();
            this.CalculateBounds();
            this.isInitialized = true;
        }
    }

    protected virtual void CalculateBounds()
    {
        // MainRenderer and MainCollider leave the previous bounds untouched when the component is
        // missing.
        switch (boundsMode)
        {
            case BoundsCalculation.MainRenderer:
                if (this.GetComponent<Renderer>() != null)
                    this.bounds = this.GetComponent<Renderer>().bounds; //If only 1 Renderer used. Faster but will cause issues if the renderer is rotated.
                break;
            case BoundsCalculation.AllRenderers:
                this.bounds = UtilPMGUI.CalculateObjectBounds(this.gameObject);
                break;
            case BoundsCalculation.SelectedRenderers:
                this.bounds = UtilPMGUI.CalculateObjectBounds(this.renderers);
                break;
            case BoundsCalculation.MainCollider:
                if (this.GetComponent<Collider>() != null)
                    this.bounds = this.GetComponent<Collider>().bounds;
                break;
            case BoundsCalculation.BoundsObjects:
                this.bounds = this.CalculateTotalBoundsObjects();
                break;
        }
    }

    private Bounds CalculateTotalBoundsObjects()
    {
        Bounds totalBounds = new Bounds();

        // boundsObjects must not be null. An empty array yields default(Bounds).
        if(boundsObjects.Length > 0)
        {
            // Seeding from the first child rather than new Bounds() keeps the world origin out of
            // the union. Each child's Bounds getter measures again.
            totalBounds = new Bounds(this.boundsObjects[0].Bounds.center, this.boundsObjects[0].Bounds.size);

            for(int i = 1; i < this.boundsObjects.Length; i++)
            {
                totalBounds.Encapsulate(this.boundsObjects[i].Bounds);
            }
        }

        return totalBounds;
    }

    private void InitRenderers()
    {
        switch (boundsMode)
        {
            case BoundsCalculation.AllRenderers:
                // AllRenderers measures the whole hierarchy, so any assigned renderer list is
                // dropped.
                this.renderers = null;
                break;
        }
    }

}
