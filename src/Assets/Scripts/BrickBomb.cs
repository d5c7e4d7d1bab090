/*
 * On death, damages bricks at fixed offsets around the bomb. Each hit takes a share of its maxhp,
 * set by the bomb's own "bomb_damage" special or 0.8. Then it shakes the screen and runs the
 * normal brick death.
 */
using UnityEngine;
using System.Globalization;

public class BrickBomb : Brick
{
	// (blockSize.x/2, blockSize.y/2)를 기준으로 정규화된 위치
	// 이 위치들이 터질것이다.
	// 가중치 3x3
	// xoo	
	// ooo
	// ooo
	public Vector2[] _splashPoint = new Vector2[0];

	public override void OnAction()
	{
		// 한 칸 내려가야할 위치를 찾는다.
		float blockSize = MonoSingleton<GameInfo>.Instance._blockSize.y;
		Vector3 screenOrigin = transform.position;
		// Briefly shifts the bomb one _blockSize.y along local x and measures the world distance,
		// then restores it. Example: 100 local units under a 0.01 parent scale gives 1 world unit.
		transform.localPosition += new Vector3(blockSize, 0f, 0f);
		blockSize = (transform.position - screenOrigin).magnitude;
		transform.position = screenOrigin;

		StageManager stageMgr = BaseInstance<StageManager>.Instance;
		// 변환한 위치로 라인 캐스트 실행
		foreach (Vector2 item in _splashPoint)
		{
			Vector3 castStart = screenOrigin + (Vector3)(item * blockSize);
			castStart.z = stageMgr._lineCastStart.position.z;
			Vector3 castEnd = castStart;
			castEnd.z = stageMgr._lineCastEnd.position.z;
			RaycastHit hitResult = new RaycastHit();
			// Casts along z from _lineCastStart to _lineCastEnd through the offset point on mask
			// 256, so only what lies at that spot in the plane is hit.
			if (Physics.Raycast(castStart, (castEnd - castStart).normalized, out hitResult, (castEnd - castStart).magnitude, 256))
			{
				if (hitResult.collider.tag == "brick")
				{
					float castDamageRate = 0.8F;
					string value = (string)GetSpecial(name, "bomb_damage");
					if( value != null )
					{
						if( !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out castDamageRate) )
						{
							castDamageRate = 0.8F;
						}
					}
					// Example: maxhp 50 with rate 0.8 deals 40. A rate parsed from "bomb_damage"
					// replaces 0.8, and an unparsable value falls back to it.
					float damage = hitResult.collider.GetComponentInParent<FieldObject>().GetAttributeValue<float>(eObjectAttribute.maxhp) * castDamageRate;
					hitResult.collider.GetComponentInParent<FieldObject>().Damage(damage);
				}
			}
		}
		BaseInstance<EarthQuake>.Instance.OnActive();
		base.OnAction();
	}
}
