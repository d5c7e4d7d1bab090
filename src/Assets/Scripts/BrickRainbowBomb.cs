/*
 * On death, fires lightning bolts one at a time at bricks found by probing every start column over
 * the field's move-count rows in random order. Update calls _reservedFunc, which is Empty until
 * OnAction swaps in OnUpdate. Each bolt adds _boltActionTime to a countdown. The bolt's
 * LightningBoltHited callback deals a maxhp share of damage. EndLightningAction releases the lock
 * and runs the base death once no probes or bolts remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class BrickRainbowBomb : Brick
{
	/// <summary>
	/// Seconds each bolt adds to the wait before the next one.
	/// </summary>
	public float _boltActionTime = 0.2f;

	protected Static.function _reservedFunc;
	protected float _elapsedTime;

	protected List<Vector3> _boltTargetStartPositions = new List<Vector3>();
	/// <summary>
	/// Probe points of bolts still in flight, removed by LightningBoltHited.
	/// </summary>
	protected List<Vector3> _activeEffects = new List<Vector3>();
	/// <summary>
	/// Bricks already targeted, so each one gets at most one bolt.
	/// </summary>
	protected List<object> _damagedList = new List<object>();

	private void Start()
	{
		_reservedFunc = Empty;
	}

	private void Update()
	{
		_reservedFunc();
	}

	private void Empty()
	{
		
	}

	public override void Reset()
	{
		base.Reset();
		_damagedList.Clear();
		_reservedFunc = Empty;
		_elapsedTime = 0f;
	}

	public override void OnUpdate()
	{
		// Runs only after the countdown expires. Each pass pops probes until one hits a living,
		// untargeted brick, fires one bolt at it and stops. Example: 0.2 s per bolt gives roughly
		// five bolts per second.
		if (0f >= _elapsedTime)
		{
			Collider thisCol = GetComponentInChildren<Collider>();
			float targetZ = BaseInstance<StageManager>.Instance._lineCastEnd.position.z;
			float objectSizeY = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeY", Static._data);

			while (0 < _boltTargetStartPositions.Count)
			{
				// <= LineRender는 sortoffset을 무시한다..
				Vector3 start = _boltTargetStartPositions[0];	
				_boltTargetStartPositions.RemoveAt(0);
				//! Z값 예외처리
				Vector3 end = start;
				end.z = targetZ;
				RaycastHit hitResult = new RaycastHit();
				if (Physics.Raycast(start, (end - start).normalized, out hitResult, (end - start).magnitude, 256))
				{
					// Usually unmatched, since OnAction disables this brick's collider first.
					if (hitResult.collider == thisCol)
					{
						continue;
					}
					if (hitResult.collider.tag == "brick")
					{
						FieldObject obj = hitResult.collider.GetComponentInParent<FieldObject>();
						if (_damagedList.Contains(obj))
						{
							continue;
						}
						if (1f > obj.GetAttributeValue<float>(eObjectAttribute.hp))
						{
							continue;
						}
						_damagedList.Add(obj);
						_elapsedTime += _boltActionTime;
						_activeEffects.Add(start);
						Effect effect = BaseInstance<EffectManager>.Instance.Create("lightning bolt", transform);
						EffectLightningBolt bolt = effect.GetComponent<EffectLightningBolt>();
						bolt.Show(_goEffectNode.transform.position, hitResult.point, gameObject, "LightningBoltHited", start, false);
						BaseInstance<SoundManager>.Instance.PlayEffectSound("rainbow_shot", 1f);
						break;
					}
				}
			}
			// When the probes run out, polling stops. If bolts are still flying,
			// EndLightningAction does nothing here, and the last LightningBoltHited completes the
			// death.
			if (_boltTargetStartPositions.Count == 0)
			{
				_reservedFunc = Empty;
				EndLightningAction();
			}
		}
		else
		{
			_elapsedTime -= Time.deltaTime;
		}
	}

	public override void OnAction()
	{
		// The lock stays held until EndLightningAction finds all probes and bolts finished.
		BaseInstance<EventCountManager>.Instance.Lock(this);
		GetComponentInChildren<Collider>().enabled = false;
		_reservedFunc = OnUpdate;

		int boltTargetHeight = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectMoveCount", Static._data);
		StageManager stageMgr = BaseInstance<StageManager>.Instance;
		float targetStartZ = stageMgr._lineCastStart.position.z;
		float targetZ = stageMgr._lineCastEnd.position.z;
		float objectSizeY = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeY", Static._data);
		for (int i = 0; i < boltTargetHeight; i++)
		{
			foreach (GameObject obj in BaseInstance<StageObjectManager>.Instance._objectStartPositions)
			{
				Vector3 targetStart = obj.transform.position;
				// Rows step down by FieldObjectSizeY from each start position. Example: 7 start
				// positions over 8 rows give 56 probes.
				targetStart.y = targetStart.y - i * objectSizeY;
				targetStart.z = targetStartZ;
				// Random insert positions shuffle the probe order.
				_boltTargetStartPositions.Insert(UnityEngine.Random.Range(0, _boltTargetStartPositions.Count), targetStart);
			}
		}
	}

	public void LightningBoltHited(object o)
	{
		Vector3 target = (Vector3)o;
		// The start point passed through bolt.Show comes back here as o. It identifies the
		// finished bolt and is recast to find the brick now at that spot.
		_activeEffects.Remove(target);
		float groundZ = BaseInstance<StageManager>.Instance._lineCastEnd.position.z;
		float objectSizeY = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeY", Static._data);
		Vector3 end = target;
		end.z = groundZ;
		RaycastHit hitResult = new RaycastHit();
		if (Physics.Raycast(target, (end - target).normalized, out hitResult, (end - target).magnitude, 256))
		{
			if (hitResult.collider.tag == "brick")
			{
				_elapsedTime += _boltActionTime;

				float castDamageRate = 0.8F;
				string value = (string)GetSpecial(name, "bomb_damage");
				if( value != null )
				{
					if( !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out castDamageRate) )
					{
						castDamageRate = 0.8F;
					}
				}
				// Same rate rule as the bomb brick: the bomb's "bomb_damage" special or 0.8 of the
				// target's maxhp.
				float damage = hitResult.collider.GetComponentInParent<FieldObject>().GetAttributeValue<float>(eObjectAttribute.maxhp) * castDamageRate;
				hitResult.collider.GetComponentInParent<FieldObject>().Damage(damage);
			}
		}
		EndLightningAction();
	}

	protected void EndLightningAction()
	{
		if (0 == _activeEffects.Count && 0 == _boltTargetStartPositions.Count)
		{
			_reservedFunc = Empty;
			BaseInstance<EventCountManager>.Instance.RemoveLock(this);
			// Runs the inherited death: lock, death animation, score, coin, cash, chain and
			// collider off.
			base.OnAction();
		}
	}
}
