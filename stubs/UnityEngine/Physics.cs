// Part of the stand-in for the Unity engine: rays, layers, box and mesh colliders and raycasts
// (plain geometry, no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public int triangleIndex;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        // The project's layers: Unity's built-in ones plus "GUI" and "Callout"
        // (the fog-of-war scene uses 8 for the fog and 10 for the ground).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "GUI", "Callout" };

        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            if (!Intersect(ray.origin, ray.direction.normalized, out hitInfo) || hitInfo.distance > distance) return false;
            hitInfo.collider = this;
            return true;
        }

        /// <summary>
        /// A collider that does not override this is never hit and has no shape in this stub, while
        /// each of Unity's collider kinds tests its own shape.
        /// </summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 dir, out RaycastHit hit) { hit = default(RaycastHit); return false; }

        internal virtual Bounds WorldBounds { get { return Physics.BoxBounds(transform, Vector3.zero, Vector3.one); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Vector3 origin, Vector3 dir, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + dir) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hiI = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < li || oi > hiI) return false;
                    continue;
                }
                float t1 = (li - oi) / di, t2 = (hiI - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            if (far < 0) return false;
            // When the ray starts inside the box, near is negative, so k becomes 0 and the hit is
            // the ray's origin at distance 0; Unity instead does not report a collider that
            // contains the ray's origin.
            float k = Math.Max(near, 0f);
            hit.point = t.TransformPoint(o + d * k);
            hit.distance = (hit.point - origin).magnitude;
            Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            hit.normal = (t.rotation * n) * (Vector3.Dot(t.rotation * n, dir) > 0 ? -1f : 1f);
            hit.triangleIndex = -1;
            return true;
        }

        internal override Bounds WorldBounds { get { return Physics.BoxBounds(transform, center, size); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool Intersect(Vector3 origin, Vector3 dir, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (sharedMesh == null) return false;
            Vector3[] v = Array.ConvertAll(sharedMesh.verts, transform.TransformPoint);
            int[] tri = sharedMesh.tris;
            bool found = false;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
                Vector3 p = Vector3.Cross(dir, e2);
                float det = Vector3.Dot(e1, p);
                // Only rays parallel to the triangle are skipped, so a triangle is hit from either
                // side here, while Unity's default raycasts ignore the back faces of a mesh
                // collider.
                if (Math.Abs(det) < 1e-9f) continue;
                Vector3 s = origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(dir, q) / det;
                if (w < 0 || u + w > 1) continue;
                float dist = Vector3.Dot(e2, q) / det;
                if (dist < 0 || (found && dist >= hit.distance)) continue;
                found = true;
                hit.distance = dist;
                hit.point = origin + dir * dist;
                hit.normal = Vector3.Cross(e1, e2).normalized;
                hit.triangleIndex = i / 3;
            }
            return found;
        }

        internal override Bounds WorldBounds
        {
            get { return sharedMesh == null ? base.WorldBounds : Bounds.FromPoints(Array.ConvertAll(sharedMesh.verts, transform.TransformPoint)); }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    RaycastHit hit;
                    if (c is Collider col && col.enabled && col.Intersect(origin, dir, out hit) && hit.distance <= distance
                        && (!found || hit.distance < hitInfo.distance))
                    {
                        hit.collider = col;
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }

        // World-axis box around a box given in an object's local space.
        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            List<Vector3> corners = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                corners.Add(t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f))));
            return Bounds.FromPoints(corners);
        }
    }
}
