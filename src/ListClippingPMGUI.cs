using UnityEngine;
using System;
using PM.Utils;

/// <summary>
/// List clipping using a set of materials for elements and a SlideListPMGUI
/// Used to use real cliping to remove the clipping mask used for optimization reasons
/// </summary>
[ExecuteInEditMode]
public class ListClippingPMGUI : MonoBehaviour
{
    /// <summary>
    /// Shaders on elementMaterials must expose this as a vector property.
    /// </summary>
    private string shaderPropertyName = "_ClipRect"; //reference to the appropriate shader property
    public Material[] elementMaterials; //materials to update
    public SlideListPMGUI list;
    private Vector4 lastClipRect;

    void Update() {
        try
        {
            Vector4 clipRect = this.CalculateRect();
            // Pushes only on change. The materials are shared, so every renderer using them gets
            // the new rect.
            if(clipRect != lastClipRect)
            {
                this.lastClipRect = clipRect;
                for (int i = 0; i < this.elementMaterials.Length; i++)
                {
                    this.elementMaterials[i].SetVector(this.shaderPropertyName, clipRect);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are swallowed, e.g. when list is unset in the editor, and logged only
            // when DEBUG is on.
            if (PMLogger.DEBUG)
                PMLogger.Log("Exception: " + ex.ToString(), this);
        }

    }

    /// <summary>
    /// Calculates the rect given the slide list position and the visibile area.
    /// </summary>
    /// <returns>The rect.</returns>
    private Vector4 CalculateRect()
    {
        Vector2 listPos = this.list.transform.position; //2dPosition so we convert it from 3D to 2D point in space
        // Centre x, centre y, full width and full height in world units; z is dropped.
        return new Vector4(listPos.x, listPos.y, this.list.VisibleArea.x, this.list.VisibleArea.y);
    }

}
