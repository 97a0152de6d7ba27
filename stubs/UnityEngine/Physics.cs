// Stand-in for the Unity engine: renderers, colliders, an orthographic camera and ray casts against
// box colliders. Not Unity's code; written from its callers in this repository.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>The box around the mesh, relative to the object's pivot.</summary>
        public Bounds localBounds { get; set; }

        /// <summary>The world box: localBounds moved to the transform's position.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position + localBounds.center, localBounds.size); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; }
        public Vector3 center { get; set; }

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, size); }
        }
    }

    /// <summary>Orthographic: looks along +z; orthographicSize is half the screen height in world units.</summary>
    public class Camera : Component
    {
        public float orthographicSize { get; set; }

        public Camera()
        {
            orthographicSize = 5f;
        }

        public static Camera main
        {
            // The first Camera found, whatever its tag; Unity's Camera.main returns the first
            // enabled camera tagged MainCamera.
            get { return (Camera)FindObjectOfType(typeof(Camera)); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * unit,
                               eye.y + (position.y - Screen.height / 2f) * unit,
                               eye.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The nearest box collider that the ray enters, or starts inside.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            // Only BoxColliders are tested, with no length or layer limit, and a ray starting
            // inside a box hits it at distance 0; Unity's Raycast does not report colliders that
            // contain the ray's origin.
            foreach (BoxCollider box in Host.FindObjectsOfType(typeof(BoxCollider)))
            {
                Bounds bounds = box.bounds;
                float enter = 0f, exit = float.MaxValue;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float origin = ray.origin[axis], direction = ray.direction[axis];
                    if (direction == 0f)
                    {
                        if (origin < bounds.min[axis] || origin > bounds.max[axis])
                            exit = -1f;
                        continue;
                    }
                    float first = (bounds.min[axis] - origin) / direction;
                    float second = (bounds.max[axis] - origin) / direction;
                    enter = Math.Max(enter, Math.Min(first, second));
                    exit = Math.Min(exit, Math.Max(first, second));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
