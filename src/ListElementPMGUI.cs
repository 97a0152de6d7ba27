using UnityEngine;

public class ListElementPMGUI : MonoBehaviour {

    protected Bounds bounds;

    private bool isInitialized = false;

    /// <summary>
    /// Size of the element
    /// </summary>
    /// <value>The size.</value>
    public Vector2 Size
    {
        get
        {
            return this.bounds.size;
        }
    }

    /// <summary>
    /// Bounds are measured once, at Awake, in world space. Later changes to the children are not
    /// reflected in Size.
    /// </summary>
    void Awake() 
    {
        this.Init();
    }

    void OnDrawGizmos()
    {
        // Draws nothing while the bounds still hold their default value.
        if(this.bounds != default(Bounds)){
            UtilPMGUI.DrawBounds(this.bounds, Color.green);
        }
    }

    /// <summary>
    /// If the object needs to be iniitlized from other scripts
    /// </summary>
    public void Init()
    {
        if(!this.isInitialized)
        {
            this.CalculateBounds();
            this.isInitialized = true;
        }
    }

    protected virtual void CalculateBounds()
    {
        this.bounds = UtilPMGUI.CalculateObjectBounds(this.gameObject);
    }
}
