/*
 * Stores a brick's cash reward, rolled at Reset from stage-level data. Action pays it out by
 * splitting the amount into pickup objects of 5, 3 and 1. Each pickup is spawned from
 * StageObjectManager and started through its own FieldObject.
 */
using UnityEngine;
using System;

public class ComponentCash : ObjectComponent {
    /// <summary>
    /// Order matters: OnCash fills denominations from largest to smallest, and the final 1 leaves
    /// no remainder.
    /// </summary>
    public static int[] _cashSizes = new int[] { 5, 3, 1 };
	
	public override eObjectAttribute Attribute
    {
		get { return eObjectAttribute.cash; }
    }
	
	public override void Init() {
        Reset();
    }

    public override void Reset() {
        int value = 0;
        StageLevelManager.StageLevelInfo level = BaseInstance<StageLevelManager>.Instance.stageLvInfo;
        float prefer = level.GetFloat(Parent.name, "cash");
        // A percentage roll: prefer 30 pays when the random value in [1, 100] is at most 30,
        // otherwise the value is 0.
        float randPrefer = UnityEngine.Random.Range(1f, 100f);
        if (randPrefer <= prefer) {
            value = level.GetInt(Parent.name, "cash_count");
        }
        Value(value);
    }

    /// <summary>
    /// 금 획득
    /// </summary>
    /// <param name="o">월드 위치</param>
    /// <returns></returns>
    public override int Action(object o) {
        int value = Value<int>();
        // Nothing spawns when the value is 0; the value is returned either way.
        if (0 < value) {
			OnCash(this, (Vector3)o, value);
        }
        return value;
    }
	
	public void CreateCashObject(Vector3 wPos, int cash) {
		// A 1-cash pickup uses the bare key, while larger ones append the amount, for example
		// "getcashobject5".
		string key = "getcashobject" + (1 < cash ? cash.ToString() : string.Empty);
        GameObject go = BaseInstance<StageObjectManager>.Instance.CreateObject(key, BaseInstance<StageObjectManager>.Instance.transform);
        // The parent's position wins over wPos when there is a parent.
        if (null != Parent) 
			go.transform.position = Parent.transform.position;
		else
			go.transform.position = wPos;

        FieldObject obj = go.GetComponent<FieldObject>();
		// The pickup's "get count" attribute carries the amount it is worth.
		obj.GetAttribute("get count").Value(cash);
        obj.OnAction();
	}
	
	public static void OnCash(ComponentCash comp, Vector3 wPos, int cash)
	{
		for(int i = 0; i < _cashSizes.Length; i++)
		{
			// Greedy split: 12 gives two 5s (remainder 2), no 3s and two 1s, so four pickups.
			int count = cash / _cashSizes[i];
            cash -= _cashSizes[i] * count;
            if (0 != count)
			{
				CreateCash(comp, wPos, count, _cashSizes[i]);
			}
		}
	}
	
	public static void CreateCash(ComponentCash comp, Vector3 wPos, int count, int cash)
	{
		for( int i = 0; i < count; i++ )
		{
			comp.CreateCashObject(wPos, cash);
		}
	}
}
