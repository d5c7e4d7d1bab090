// Stand-in for Unity's UnityEngine.Physics queries (the engine is not available here).
// Casts test enabled BoxColliders on active, non-asset GameObjects whose layer is in the mask.
// A sphere cast is a ray cast against the box inflated by the radius on each face (the rounded
// edges of the true shape are taken as box corners). The hit point is the sphere centre at contact
// minus normal * radius (on the face plane), so point + normal * radius is where the centre stops.
// As in Unity, Raycast/SphereCast/RaycastAll skip boxes the cast starts inside or touching (the ball,
// once put back at point + normal * radius, moves on without hitting that box again); SphereCastAll
// reports them with distance 0, point zero and normal = -direction.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // A cast starting this close to a box touches it (as overlapping); a path this short inside grazes;
        // a cast ending this close short of a box still hits it (so no move ends touching a box it heads into).
        const double SurfaceEpsilon = 1e-3;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Closest(Cast(origin, direction, 0f, maxDistance, layerMask, false), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, false).ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Closest(Cast(origin, direction, radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
        }

        static bool Closest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (hits.Count == 0)
            {
                return false;
            }
            hitInfo = hits[0];
            foreach (RaycastHit h in hits)
            {
                if (h.distance < hitInfo.distance)
                {
                    hitInfo = h;
                }
            }
            return true;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask,
            bool reportOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero || maxDistance < 0f)
            {
                return hits;
            }
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                RaycastHit hit;
                if (CastBox(box, origin, dir, radius, maxDistance, reportOverlaps, out hit))
                {
                    hits.Add(hit);
                }
            }
            return hits;
        }

        // Slab test in the box's frame (axes = its world rotation, half extents = lossy scale * size / 2 + radius).
        static bool CastBox(BoxCollider box, Vector3 origin, Vector3 dir, float radius, float maxDistance,
            bool reportOverlaps, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = box.transform;
            Quaternion rot = t.rotation;
            Vector3 scale = t.lossyScale;
            Vector3 centre = t.position + rot * Vector3.Scale(scale, box.center);
            Vector3[] axes = { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
            double[] half = new double[3];
            double[] o = new double[3];
            double[] d = new double[3];
            Vector3 rel = origin - centre;
            for (int i = 0; i < 3; i++)
            {
                half[i] = System.Math.Abs((double)scale[i] * box.size[i]) * 0.5 + radius;
                o[i] = Dot(rel, axes[i]);
                d[i] = Dot(dir, axes[i]);
            }

            double tEnter = double.NegativeInfinity;
            double tExit = double.PositiveInfinity;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-12)
                {
                    if (System.Math.Abs(o[i]) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (-half[i] - o[i]) / d[i];
                double t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    double s = t1;
                    t1 = t2;
                    t2 = s;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = i;
                }
                if (t2 < tExit)
                {
                    tExit = t2;
                }
            }
            if (tExit - tEnter <= SurfaceEpsilon || tExit < 0.0)
            {
                // Misses, grazes an edge or face, or lies behind the origin.
                return false;
            }

            hit.collider = box;
            if (enterAxis < 0 || tEnter <= SurfaceEpsilon)
            {
                // The cast starts inside or touching (overlapping) this box.
                if (!reportOverlaps)
                {
                    return false;
                }
                hit.point = Vector3.zero;
                hit.normal = -dir;
                hit.distance = 0f;
                return true;
            }

            double dist = tEnter;
            if (dist > maxDistance + SurfaceEpsilon)
            {
                return false;
            }
            Vector3 normal = d[enterAxis] > 0.0 ? -axes[enterAxis] : axes[enterAxis];
            Vector3 centreAtContact = origin + dir * (float)dist;
            hit.normal = normal;
            hit.point = centreAtContact - normal * radius;
            hit.distance = (float)dist;
            return true;
        }

        static double Dot(Vector3 a, Vector3 b)
        {
            return (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }
}
