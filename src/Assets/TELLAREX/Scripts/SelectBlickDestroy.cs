/*
 * Damages field objects at chosen spots by casting a ray along z between the stage manager's two
 * line-cast markers at each position. One overload takes world positions and acts only on "brick"
 * colliders on layer 8. The other converts grid points into world positions, using the first
 * start-position object as origin and the configured cell size, and filters by the given tag and
 * layer.
 */
using UnityEngine;

/// <summary>
/// 멀티 전용, 선택한 위치의 블록에 데미지!
/// </summary>
public class SelectBlickDestroy
{
    static public void Select(Vector3[] selectPos, float damage)
    {
        // 주요 값
        StageManager stageMgr = BaseInstance<StageManager>.Instance;
        float ray_start_z = stageMgr._lineCastStart.position.z;
        float ray_end_z = stageMgr._lineCastEnd.position.z;

        foreach (var start in selectPos)
        {
            Vector3 startRay = start;
            // Only z is replaced, so each position keeps its x and y and the ray spans the depth
            // between the markers.
            startRay.z = ray_start_z;

            Vector3 endRay = startRay;
            endRay.z = ray_end_z;

            // 블록이 있는지 유무에 따라서 사용함
            if (Physics.Raycast(startRay, (endRay - startRay).normalized, 
                out RaycastHit OutHit, (endRay - startRay).magnitude, 1 << 8))
            {
                if (OutHit.collider.tag == "brick")
                {
                    OutHit.collider.GetComponentInParent<FieldObject>().Damage(damage);
                }
            }
        }
    }

    // xml좌표 기준으로 선택합니다!
    static public void Select(Point[] selectPos, float damage, string tag, int layer)
    {
        // 주요 값
        StageManager stageMgr = BaseInstance<StageManager>.Instance;
        float ray_start_z = stageMgr._lineCastStart.position.z;
        float ray_end_z = stageMgr._lineCastEnd.position.z;
        float size_x = XmlManager.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeX", Static._data);
        float size_y = XmlManager.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeY", Static._data);

        Vector3 pos = BaseInstance<StageObjectManager>.Instance._objectStartPositions[0].transform.position;

        foreach (var select in selectPos)
        {
            // Grid x steps right and grid y steps down. With origin (0,0), cell size 150 and point
            // (2,1), the ray starts at (300, -150).
            Vector3 startRay = new Vector3(pos.x + select.x * size_x, pos.y - select.y * size_y, ray_start_z);
            Vector3 endRay = startRay;
            endRay.z = ray_end_z;

            // 지정한 tag인 녀석만 사용합니다.
            if (Physics.Raycast(startRay, (endRay - startRay).normalized, out RaycastHit OutHit,
                (endRay - startRay).magnitude, 1 << layer) && OutHit.collider.tag == tag)
            {
                FieldObject field = OutHit.collider.GetComponentInParent<FieldObject>();
                if (field != null)
                {
                    // A non-positive damage deals the object's current hp attribute as damage
                    // instead.
                    if( 0 < damage)
                        field.Damage(damage);
                    else
                        field.Damage(field.GetAttributeValue<float>(eObjectAttribute.hp));
                }
            }
        }
    }
}
