/*
 * Gives a field brick its hit points and death sequence. SetHP scales HP by stage level and data
 * tables. Damage lowers HP and triggers OnAction when it falls below 1. OnAction takes an
 * EventCountManager lock that OnState("addobject") releases while handing the object back to
 * StageObjectManager.
 */
using UnityEngine;
using System;

public class Brick : FieldObject
{
	public override void Init()
	{
		base.Init();
		UpdateLabel();
	}

	public override void Reset()
	{
		_pt.y = 0;
		base.Reset();
		GetComponentInChildren<Collider>().enabled = true;
	}

	public void SetHP()
	{
		StageLevelManager.StageLevelInfo level = BaseInstance<StageLevelManager>.Instance.stageLvInfo;
		float brickValue = Singleton<XmlManager>.Instance.GetXml("ObjectInfo", string.Empty).GetFloat(gameObject.name, eObjectAttribute.hp.ToString());
		// Example: StageLevel 5, ObjectInfo hp 2 and a stage multiplier of 1.5 give 15 for both
		// maxhp and hp.
		float hp = MonoSingleton<GameInfo>.Instance.StageLevel * brickValue * level.GetFloat(gameObject.name, eObjectAttribute.hp.ToString());
		SetAttributeValue(eObjectAttribute.maxhp, hp);
		SetAttributeValue(eObjectAttribute.hp, hp);
	}
	
	public override int Damage(float damage)
	{
		// Returns -1 for an inactive brick, a brick with no hp attribute, or one already below 1
		// HP. Ball treats -1 as "no bounce".
		if (gameObject.activeSelf == false) return -1;
		ObjectComponent hp = GetAttribute(eObjectAttribute.hp);
		if (hp == null) return -1;
		float hpValue = hp.Value<float>();
		if (hpValue < 1f) return -1;
		if (_goEffectNode != null)
			ShowStateLabel.ShowLabel(_goEffectNode.transform.position, "damage", -damage, MonoSingleton<GameInfo>.Instance.isLowOption);

		// Any damage resets the global object-destroy timer.
		MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy = 0f;
		hpValue -= damage;
		if(hpValue < 1f)
		{
			hpValue = 0;
			hp.Value(hpValue);
			OnChangeAnim("hit");
			OnAction();
		}
		else
		{
			OnChangeAnim("hit");
			hp.Value(hpValue);
		}
		
		UpdateLabel();
		// Truncated remaining HP: 10 HP hit for 3.5 returns 6; a kill returns 0.
		return (int)hpValue;
	}

	public override void OnAction()
	{
		// 잠금
		BaseInstance<EventCountManager>.Instance.Lock(this);

		OnChangeAnim("death");
		OnScore();
		OnCoin();
		OnCash();
		OnChain();
		// The collider is disabled so balls pass through a dying brick.
		GetComponentInChildren<Collider>().enabled = false;
	}

	public override void OnState(string stateName)
	{
		switch (stateName)
		{
		case "addobject":
			// 잠금 해제
			BaseInstance<EventCountManager>.Instance.RemoveLock(this);
			BaseInstance<StageObjectManager>.Instance.AddObject(gameObject, false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// null을 리턴할 수도 있다.
	/// </summary>
	/// <returns>The special.</returns>
	/// <param name="objectName">Object name.</param>
	/// <param name="key">Key.</param>
	public object GetSpecial(string objectName, string key)
	{
		XmlBaseDoc doc = Singleton<XmlManager>.Instance.GetXml("ObjectInfo", string.Empty);
		// Expected format "[key:value][key:value]". Example: "[bomb_damage:0.5][x:1]" loses its
		// '[' characters, splits on ']' into "bomb_damage:0.5", "x:1" and an empty entry that is
		// skipped, and returns "0.5" as a string.
		string str = doc.GetString(objectName, "specials");
		str = str.Replace("[", string.Empty);
		string[] items = str.Split(new char[] { ']' });
		foreach (string item in items)
		{
			if (string.IsNullOrEmpty(item))
			{
				continue;
			}
			string[] keyValue = item.Split(new char[] { ':' });
			if (keyValue[0] == key)
			{
				return keyValue[1];
			}
		}
		return null;
	}
}
