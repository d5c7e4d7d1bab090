/*
 * Saves a single-player run as JSON under one PlayerPrefs key and rebuilds it later. Save copies
 * level, score, coins, ball stats, chain values, continues, the character's position and every
 * active stage object that has a FieldObject. Load() parses the stored JSON, and hasSave
 * classifies the result against the build's version code. Load(data) pushes the values into
 * GameInfo, ItemManager, ExplodeManager and the stage. Clear deletes the key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marked serializable so that JsonUtility writes the entries of _objLists.
/// </summary>
[Serializable]
public class FieldObjectInfo
{
	/// <summary>
	/// The name is used to recreate the object, and _x and _y are its grid point. _co and _ca stay
	/// 0 when the object lacks the coin or cash attribute.
	/// </summary>
	public string _nm;
	public float _hp;
	public float _mHp;
	public int _x;
	public int _y;
	public int _ca;
	public int _co;
}

public class PlaySaveData
{
	/// <summary>
	/// _sv is the save format number, and _ver is the build version code the save was written with.
	/// </summary>
	public int _sv;
	public int _ver;
	public int _lv;
	public long _score;
	public int _coin;
	public int _ballCnt;
	public int _ballLv;
	public int _exlodeCnt;
	public long _cc;
	public long _pcc;
	public int _conC;
	public Vector3 _charPos;
	public List<FieldObjectInfo> _objLists = new List<FieldObjectInfo>();
}

public class PlaySaveLoad : BaseInstance<PlaySaveLoad>
{
	/// <summary>
	/// Ok means the save matches the current bundleVersionCode. Prev means it came from a different
	/// version code. None means no key exists or parsing returned null.
	/// </summary>
	public enum eSaveState
	{
		Ok = 0,
		None,
		Prev,
	}

	protected string _keySave = "play saved";
	protected int _saveVer = 1;

	public eSaveState hasSave()
	{
		if(PlayerPrefs.HasKey(_keySave) == false)
			return eSaveState.None;

		var data = this.Load();

		if(data != null)
		{
			if(data._ver == MonoSingleton<GameInfo>.Instance.bundleVersionCode)
			{
				return eSaveState.Ok;
			}
			else
			{
				return eSaveState.Prev;
			}
		}

		return eSaveState.None;
	}

	public void Save()
	{
		// Multiplayer sessions are never saved.
		if(MonoSingleton<GameInfo>.Instance.IsMulti)
			return;

		var setupData = Singleton<ResourceLoader>.Instance.LoadFromResource<TextAsset>("Xml/xml_IntroSetup");
		XmlBaseDoc setupDoc = new XmlBaseDoc();
		setupDoc.LoadXmlFromText(setupData.text);

		var data = new PlaySaveData();
		data._sv = _saveVer;
		data._ver = MonoSingleton<GameInfo>.Instance.bundleVersionCode;
		data._lv = MonoSingleton<GameInfo>.Instance.StageLevel;
		data._score = MonoSingleton<GameInfo>.Instance.PlayScore;
		data._coin = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
		data._ballCnt = MonoSingleton<GameInfo>.Instance.BallCount;
		data._exlodeCnt = BaseInstance<ExplodeManager>.Instance.RemainHunterCount;
		data._ballLv = MonoSingleton<GameInfo>.Instance.BallLevel;
		data._cc = MonoSingleton<GameInfo>.Instance.ChainCrush;
		data._pcc = MonoSingleton<GameInfo>.Instance.PrevChainCrush;
		data._conC = MonoSingleton<GameInfo>.Instance.ContinueCount;
		data._charPos = BaseInstance<PlayerCharacter>.Instance.transform.position;

		foreach(var obj in BaseInstance<StageObjectManager>.Instance.ActiveObjects)
		{
			var fieldObj = obj.GetComponent<FieldObject>();

			// Only objects carrying a FieldObject component are saved.
			if(fieldObj != null)
			{
				var info = new FieldObjectInfo();
				info._nm = obj.name;
				info._hp = fieldObj.GetAttributeValue<float>(eObjectAttribute.hp);
				info._mHp = fieldObj.GetAttributeValue<float>(eObjectAttribute.maxhp);
				info._x = fieldObj._pt.x;
				info._y = fieldObj._pt.y;

				if(fieldObj.hasAttribute(eObjectAttribute.coin) == true)
					info._co = fieldObj.GetAttributeValue<int>(eObjectAttribute.coin);
				if(fieldObj.hasAttribute(eObjectAttribute.cash) == true)
					info._ca = fieldObj.GetAttributeValue<int>(eObjectAttribute.cash);

				data._objLists.Add(info);
			}
		}

		string jsonData = JsonUtility.ToJson(data);

		// Each save replaces the previous one under the same key.
		PlayerPrefs.SetString(_keySave, jsonData);
	}

	public PlaySaveData Load()
	{
		PlaySaveData saveData = null;

		string jsonData = PlayerPrefs.GetString(_keySave);

		saveData = JsonUtility.FromJson<PlaySaveData>(jsonData);

		return saveData;
	}

	public void Load(PlaySaveData data)
	{
		MonoSingleton<GameInfo>.Instance.StageLevel = data._lv;
		MonoSingleton<GameInfo>.Instance.PlayScore = data._score;
		MonoSingleton<ItemManager>.Instance.SetItem(eItem.coin, data._coin, false);
		MonoSingleton<GameInfo>.Instance.BallCount = data._ballCnt;
		MonoSingleton<GameInfo>.Instance.BallLevel = data._ballLv;

		var pickaxeUpgradeXml = Singleton<XmlManager>.Instance.GetXml("PickAxeUprade");
		var setupXml = Singleton<XmlManager>.Instance.GetXml("StringData");

		float ballDmg = setupXml.GetFloat("BallBaseDamage", Static._data);
		// Derived rather than saved: base damage plus one per level above 1. BallBaseDamage 1 at
		// BallLevel 5 gives 5.
		MonoSingleton<GameInfo>.Instance.totalBallDamage = ballDmg + (MonoSingleton<GameInfo>.Instance.BallLevel - 1);

		MonoSingleton<GameInfo>.Instance.ChainCrush = data._cc;
		MonoSingleton<GameInfo>.Instance.PrevChainCrush = data._pcc;
		BaseInstance<ExplodeManager>.Instance.RemainHunterCount = data._exlodeCnt;
		MonoSingleton<GameInfo>.Instance.ContinueCount = data._conC;

		// Saves written by Save have _sv 1 and restore the character position. Data with _sv 0
		// leaves the character where it is.
		if(0 < data._sv) BaseInstance<PlayerCharacter>.Instance.transform.position = data._charPos;

		var objInfoXml = Singleton<XmlManager>.Instance.GetXml("ObjectInfo");

		foreach(var objInfo in data._objLists)
		{
			Vector3 pos = BaseInstance<StageObjectManager>.Instance.GetPosPoint(objInfo._x, objInfo._y);

			// Objects saved with zero hp are skipped instead of recreated.
			if(objInfo._hp != 0)
			{
				var obj = BaseInstance<StageObjectManager>.Instance.CreateObject(objInfo._nm, pos, objInfo._x, objInfo._y);

				if(obj.hasAttribute(eObjectAttribute.hp) == true)
					obj.SetAttributeValue(eObjectAttribute.hp, objInfo._hp);

				if(obj.hasAttribute(eObjectAttribute.maxhp) == true)
					obj.SetAttributeValue(eObjectAttribute.maxhp, objInfo._mHp);

				// Size comes from ObjectInfo by name, not from the save.
				obj.Size = objInfoXml.GetInt(objInfo._nm, "size");

				if(obj.hasAttribute(eObjectAttribute.coin) == true)
					obj.SetAttributeValue(eObjectAttribute.coin, objInfo._co);

				if(obj.hasAttribute(eObjectAttribute.cash) == true)
					obj.SetAttributeValue(eObjectAttribute.cash, objInfo._ca);

				// Refreshes the label after all attributes are set.
				obj.UpdateLabel();
			}
		}
	}

	public void Clear()
	{
		PlayerPrefs.DeleteKey(_keySave);
	}
}
