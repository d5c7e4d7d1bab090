/*
 * Static helpers over Unity Physics casts. Each takes a single layer index and turns it into a
 * mask with 1 << layer. The single-hit variants store their hit in the shared static _castHit, and
 * callers read it after a true return. The next Raycast, SphereCast or tag-filtered SphereCastAll
 * call overwrites it.
 */
using UnityEngine;

/// <summary>
/// Raycast관련 편하게 사용하는 용도
/// </summary>
public class BlickRaycast
{
    public static RaycastHit _castHit = new RaycastHit();

    public static bool Raycast(Vector3 start, Vector3 dir, float dist, int layer)
    {
        return Physics.Raycast(start, dir, out _castHit, dist, 1 << layer);
    }

    public static bool SphereCast(Vector3 start, float radius, Vector3 dir, float dist, int layer)
    {
        return Physics.SphereCast(start, radius, dir, out _castHit, dist, 1 << layer);
    }

    /// <summary>
    /// Picks the nearest hit whose collider tag is in tags and skips hits at distance 0, which
    /// Unity reports for colliders already overlapping the sphere at its start. For example, tagged
    /// hits at 0, 4 and 2 leave _castHit at the distance-2 hit. If nothing qualifies, the method
    /// returns false and _castHit keeps its previous value.
    /// </summary>
    public static bool SphereCastAll(Vector3 start, float radius, Vector3 dir, float dist, int layer, string[] tags)
    {
        bool blHit = false;
        float minDist = float.MaxValue;
        RaycastHit[] hits = SphereCastAll(start, radius, dir, dist, layer);
        foreach (var selectHit in hits)
        {
            foreach (var tag in tags)
            {
                if (selectHit.collider != null && selectHit.collider.tag == tag)
                {
                    if (selectHit.distance == 0)// 박혀있는건 처리하지 않음.
                    {
                        continue;
                    }
                    if (minDist > selectHit.distance)
                    {
                        blHit = true;
                        _castHit = selectHit;
                        minDist = selectHit.distance;
                    }
                }
            }
        }
        return blHit;
    }

    public static RaycastHit[] RaycastAll(Vector3 start, Vector3 dir, float dist, int layer)
    {
        return Physics.RaycastAll(start, dir, dist, 1 << layer);
    }

    public static RaycastHit[] SphereCastAll(Vector3 start, float radius, Vector3 dir, float dist, int layer)
    {
        return Physics.SphereCastAll(start, radius, dir, dist, 1 << layer);
    }
}
