using UnityEngine;

public static class UtilPMGUI
{
    /// <summary>
    /// The union of the bounds of every Renderer on the object and under it, or the object's position
    /// with zero size when it has none.
    /// </summary>
    public static Bounds CalculateObjectBounds(GameObject obj)
    {
        Renderer[] renderers = obj.transform.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return new Bounds(obj.transform.position, Vector3.zero);
        }
        return CalculateObjectBounds(renderers);
    }

    /// <summary>
    /// The union of the renderers' bounds; an empty array gives default(Bounds).
    /// </summary>
    public static Bounds CalculateObjectBounds(Renderer[] renderers)
    {
        Bounds bounds = default(Bounds);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (i == 0)
            {
                bounds = renderers[i].bounds;
            }
            else
            {
                bounds.Encapsulate(renderers[i].bounds);
            }
        }
        return bounds;
    }

    /// <summary>
    /// Sets the layer of the object and everything under it.
    /// </summary>
    public static void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            MoveToLayer(child, layer);
        }
    }

    public static void DrawBounds(Bounds bounds, Color color)
    {
        Gizmos.color = color;
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }

    public static void DrawRect(Rect rect, Color color, float z)
    {
        Gizmos.color = color;
        Gizmos.DrawWireCube(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, z), new Vector3(rect.width, rect.height, 0));
    }
}
