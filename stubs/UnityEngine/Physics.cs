// A stand-in for the Unity engine, not Unity's code: colliders, raycasts, collisions and the camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual Vector3 Centre { get { return transform.position; } }
        internal virtual float Radius { get { return 0f; } }

        internal bool Overlaps(Collider other)
        {
            return Vector3.Distance(Centre, other.Centre) < Radius + other.Radius;
        }

        /// <summary>
        /// The distance along the ray to where it enters this collider, or -1.
        /// </summary>
        internal float Hit(Ray ray)
        {
            Vector3 toCentre = Centre - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float squared = Vector3.Dot(toCentre, toCentre) - along * along;
            float r = Radius;
            if (squared > r * r)
            {
                return -1f;
            }
            float inside = (float)Math.Sqrt(r * r - squared);
            float distance = along - inside >= 0 ? along - inside : along + inside;
            return distance >= 0 ? distance : -1f;
        }
    }

    /// <summary>
    /// A sphere in world space: its centre follows the transform, its radius the largest scale.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector3 Centre { get { return transform.position; } }

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    /// <summary>
    /// Takes part in mouse events only; on a canvas its box is in screen points.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal bool Contains(Vector3 point)
        {
            Vector3 centre = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            return Math.Abs(point.x - centre.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(point.y - centre.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }

        internal Collision(Collider other)
        {
            collider = other;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest 3D collider on an active object that the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()))
            {
                float distance = c.enabled ? c.Hit(ray) : -1f;
                if (distance >= 0 && distance < best)
                {
                    best = distance;
                    // Only the collider is filled in, while Unity's RaycastHit also carries the
                    // point, normal and distance of the hit.
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>
    /// Looks along its forward axis; orthographic unless set otherwise.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera component starts as a perspective camera, but this stub starts
        /// orthographic.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                return Engine.Objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion turn = transform.rotation;
            float sx = (position.x - Screen.width / 2f) / (Screen.height / 2f) * HalfHeight;
            float sy = (position.y - Screen.height / 2f) / (Screen.height / 2f) * HalfHeight;
            Vector3 side = turn * Vector3.right * sx + turn * Vector3.up * sy;
            if (orthographic)
            {
                return new Ray(transform.position + side, turn * Vector3.forward);
            }
            // A perspective ray starts at the camera's position here, while Unity's starts on the
            // near clip plane.
            return new Ray(transform.position, turn * Vector3.forward + side);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = orthographic ? 1f : local.z;
            float scale = Screen.height / 2f / HalfHeight / depth;
            return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
        }
    }
}
