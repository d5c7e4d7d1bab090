/*
 * Spawns, tracks and recycles field objects on a grid of numbered start slots.
 * CreateObject(stageId) reads the level settings from StageLevelManager and rolls, for each object
 * type, whether it appears and how many. It places them on free slots, and size-2 objects take two
 * consecutively numbered slots. Spawned objects go into _activeObjects (field) or
 * _createItemObjects (items). RemoveObject hides them and hands them to MemoryPoolManager, while
 * GetObject takes from the pool before loading through ResourceLoader. OnUpdate pre-creates
 * reserved coins and damage labels, and SetObjectParent groups children under UIPanels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class StageObjectManager : BaseManager<StageObjectManager>
{
    /// <summary>
    /// Returns how many more objects of a type may be created. Instances are stored in _validCounts
    /// by object name.
    /// </summary>
    protected delegate int ValidCount();
    public Transform _transParachuteStartPos;
    public Transform _transAllObjects;
    protected Dictionary<string, ValidCount> _validCounts = new Dictionary<string, ValidCount>();

    public GameObject[] _objectStartPositions = new GameObject[0];
    protected List<GameObject> _activeObjects = new List<GameObject>();
    public GameObject[] ActiveObjects
    {
        get { return _activeObjects.ToArray(); }
    }
    protected List<GameObject> _createItemObjects = new List<GameObject>();
    /// <summary>
    /// Vertical distance of one row. Init replaces it with the FieldObjectSizeY value.
    /// </summary>
    protected float _moveLength = 150f;

    // reserve object
    [Serializable]
    public class ReserveObjData {
        public string _assetName;
        public string _objectName;

        public int _currCount = 0;
        /// <summary>
        /// _currCount is raised once per instance OnUpdate makes, until it reaches _wantCount.
        /// </summary>
        public int _wantCount = 1;
    }
    public ReserveObjData[] _reservedCoinObjects = new ReserveObjData[0];
    public ReserveObjData[] _reservedDamageObjects = new ReserveObjData[0];


    protected List<Transform> _ballParents = new List<Transform>();
    public int _ballPanelDepth = 2;
    protected List<Transform> _coinObjParents = new List<Transform>();
    public int _coinPanelDepth = 2;

    protected string _showStateLabelName = "Show state label dmg";

    public override void OnUpdate()
    {
        foreach(ReserveObjData reserved in _reservedCoinObjects)
        {
            // Each entry adds at most one coin per call, so a want of 5 fills over 5 frames.
            if (0 >= reserved._wantCount - reserved._currCount)
                continue;

            ++reserved._currCount;

            // coin
            string coinpath = Singleton<XmlManager>.Instance.GetXml("ObjectInfo").GetString(reserved._assetName, "Path");
            GameObject coin = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(coinpath);
            coin.name = reserved._objectName;

            BaseMonoObject baseObj = coin.GetComponent<BaseMonoObject>();
            if (baseObj != null)
                baseObj.Init();

            SetCoinObjParent(coin.transform);
            // The new coin is released straight into the pool, hidden, under _objectName, so later
            // GetObject calls for that name reuse it instead of loading.
            RemoveObject(coin);
        }
        // damage
        foreach (ReserveObjData reserved in _reservedDamageObjects)
        {
            if (0 >= reserved._wantCount - reserved._currCount)
                continue;

            string ssl_path = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString(_showStateLabelName, Static._data);
            GameObject sslObj = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(ssl_path);
            BaseInstance<ShowStateLabelParent>.Instance.SetShowLabelParent(sslObj.transform);

            ShowStateLabel ssl = sslObj.GetComponent<ShowStateLabel>();
            ssl.ShowStateName = _showStateLabelName;
            ssl.Complete();

            ++reserved._currCount;
        }
    }
    public override void Init()
    {
        _moveLength = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat("FieldObjectSizeY", Static._data);

        // Only "getball" is capped. Any other name gets int.MaxValue from GetValidCount.
        _validCounts.Add("getball", ValidBallCount);

        Reset();
    }
    public override void Reset()
    {
        // The ToArray copies are needed because AddObject removes each object from these same
        // lists while the loop runs.
        foreach (GameObject go in _activeObjects.ToArray())
        {
            AddObject(go);
        }
        _activeObjects.Clear();

        foreach (GameObject go in _createItemObjects.ToArray())
        {
            AddObject(go);
        }
        _createItemObjects.Clear();
    }
    public void CreateObject(int stageId)
    {
		// A working copy of the slots. Entries are removed as they are filled, so each slot is
		// used at most once per call.
		List<GameObject> positions = _objectStartPositions.ToList();

        float min = 1f;
        float max = 100f;

        XmlBaseDoc doc = Singleton<XmlManager>.Instance.GetXml("ObjectInfo");
        StageLevelManager.StageLevelInfo info = BaseInstance<StageLevelManager>.Instance.CurrStageLvInfo(stageId);

        foreach (string objectName in info.objectList.Keys)
        {
            // A roll in [1,100] is compared against the "show" value, which is itself random
            // within its range. With show at 30, a roll of 45 skips the type and a roll of 20
            // spawns it.
            float random = UnityEngine.Random.Range(min, max);
            if (random > info.GetFloat(objectName, "show"))
                continue;

            int size = doc.GetInt(objectName, "size");

	        int createCount = info.GetInt(objectName, "count");
	        for (int i=0;i<createCount;++i)
	        {
		        // Stops this type when its cap is reached, when no slots are left, or when fewer
		        // slots remain than its size.
		        if (GetValidCount(objectName) <= 0)
			        break;
		        if (0 == positions.Count)
			        break;
		        if (size > positions.Count)
			        break;

		        int randomPos = -1;

		        if (size == 2)
		        {
			        randomPos = GetSize2xPos(positions);
			        if (0 > randomPos)
				        break;
		        }
		        else
			        randomPos = UnityEngine.Random.Range(0, positions.Count);

		        GameObject RandomPosPoint = positions[randomPos];
		        // Removes size entries at one index. For size 2 the neighbour shifts into that
		        // index, so slots named 3,4,5 with index 0 lose 3 and then 4.
		        for (int x = 0; x < size; ++x)
			        positions.RemoveAt(randomPos);

		        // The grid column comes from the slot's name, and new objects start on row 0.
		        FieldObject fobj = CreateObject(objectName, RandomPosPoint.transform.position, int.Parse(RandomPosPoint.name), 0);
		        if (fobj != null)
			        fobj.Size = size;
	        }
	        // Once every slot is filled, the remaining object types are skipped.
	        if (0 == positions.Count)
		        break;
        }
    }

    public FieldObject CreateObject(string objectName, Vector3 pos, int x, int y)
    {
        GameObject go = GetObject(objectName);
        Help.SetParent(go.transform, transform, Help.eSetAttachType.RESTORE);
        go.transform.position = pos;

        FieldObject fobj = go.GetComponent<FieldObject>();
        fobj._pt.x = x;
        fobj._pt.y = y;

        fobj.Reset();

        // The row is written both before and after fobj.Reset, so after Reset runs it holds y.
        fobj._pt.y = y;

        AddActiveObjects(go);

        return fobj;
    }

    /// <summary>
    /// Item objects are tracked in _createItemObjects, without duplicates, so that Reset returns
    /// them to the pool.
    /// </summary>
    public GameObject CreateObject(string objectName, Transform parent)
    {
        GameObject go = GetObject(objectName);
        if(parent != null)
            Help.SetParent(go.transform, parent, Help.eSetAttachType.RESTORE);
        if (_createItemObjects.Contains(go) == false)
            _createItemObjects.Add(go);

        return go;
    }
    public void AddActiveObjects(GameObject go)
    {
        if (_activeObjects.Contains(go) == false)
            _activeObjects.Add(go);
    }

    /// <summary>
    /// Returns an index i whose slot name is exactly one less than the name at i+1, or -1 if none
    /// exists. Names 2,3,7 give 0, and names 2,4,7 give -1. The result depends on the list's order.
    /// </summary>
    protected int GetSize2xPos(List<GameObject> positions)
    {
        int select = -1;

        List<int> validIndex = new List<int>();
        for (int i = 0; i < positions.Count - 1; ++i)
        {
            int curr = int.Parse(positions[i].name);
            int next = int.Parse(positions[i + 1].name);
            if (1 == next - curr)
                validIndex.Add(i);
        }

        if (0 < validIndex.Count)
            select = validIndex[UnityEngine.Random.Range(0, validIndex.Count)];

        return select;
    }

    public void MoveObject()
    {
        // SoundManager drops a repeat of "blockdown" within the same frame.
        BaseInstance<SoundManager>.Instance.PlayEffectSound("blockdown");

        foreach(GameObject go in _activeObjects.ToArray())
        {
            go.GetComponent<FieldObject>().OnMoveDown();
        }
    }

    /// <summary>
    /// Exceptions from RemoveObject are logged rather than thrown, so one failing object does not
    /// stop Reset's loop.
    /// </summary>
    public void AddObject(GameObject go, bool show = false)
    {
        try
        {
            RemoveObject(go, show);
        }
        catch(Exception err)
        {
            RenviliaLog.LogE(err);
        }
    }
    public void RemoveObject(GameObject go, bool show = false)
    {
        if (go.activeSelf != show)
            go.SetActive(show);

        _activeObjects.Remove(go);
        _createItemObjects.Remove(go);

		// The pool is keyed by go.name, which GetObject sets to objectName on a fresh load.
		MonoSingleton<MemoryPoolManager>.Instance.Release(go.name, go);
    }

    /// <summary>
    /// Takes from the pool first and reactivates reused objects. A fresh load is named and has Init
    /// called. No tracking list is updated here; callers do that.
    /// </summary>
    public GameObject GetObject(string objectName)
    {
        BaseMonoObject baseObj = null;
        // pool manager
		GameObject go = MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>(objectName);

        if (go == null)
        {
            string path = Singleton<XmlManager>.Instance.GetXml("ObjectInfo").GetString(objectName, "Path");
            go = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path);
            go.name = objectName;

            baseObj = go.GetComponent<BaseMonoObject>();
            baseObj.Init();
        }
        else
        {
            if (go.activeSelf == false)
                go.SetActive(true);
        }

        return go;
    }

    public Vector3 GetPosPoint(int x, int y)
    {
        Vector3 point = _objectStartPositions[x].transform.position;
        // Each row lowers y by _moveLength, so row 2 with 150 sits 300 units below slot x.
        point.y -= y * _moveLength;

        return point;
    }
    public void SetBallParent(Transform child)
    {
        SetObjectParent(child, ref _ballParents, _ballPanelDepth);
    }

    public void SetCoinObjParent(Transform child)
    {
        SetObjectParent(child, ref _coinObjParents, _coinPanelDepth);
    }

    /// <summary>
    /// Creates a panel the first time and a new one once the latest has 30 or more children. Each
    /// panel is placed under this transform with its layer and the given depth. A child that
    /// already has a parent is not moved.
    /// </summary>
    protected void SetObjectParent(Transform child, ref List<Transform> list, int depth)
    {
        if (list.Count == 0)
        {
            GameObject new_parent = new GameObject();
            new_parent.layer = gameObject.layer;
            Help.SetParent(new_parent.transform, transform, Help.eSetAttachType.INIT);

            list.Add(new_parent.transform);

            new_parent.name = "Panel " + child.name + " " + list.Count;

            UIPanel panel = new_parent.AddComponent<UIPanel>();
            panel.depth = depth;

        }

        Transform parent = list[list.Count - 1];
        if (parent.childCount >= 30)
        {
            GameObject new_parent = new GameObject();
            new_parent.layer = gameObject.layer;
            Help.SetParent(new_parent.transform, transform, Help.eSetAttachType.INIT);

            list.Add(new_parent.transform);

            new_parent.name = "Panel " + child.name + " " + list.Count;

            UIPanel panel = new_parent.AddComponent<UIPanel>();
            panel.depth = depth;

            parent = new_parent.transform;
        }

        if (child.parent == null)
            Help.SetParent(child, parent, Help.eSetAttachType.RESTORE);
    }

    protected int GetValidCount(string key)
    {
        if (_validCounts.ContainsKey(key))
            return _validCounts[key]();

        return int.MaxValue;
    }
    protected int ValidBallCount()
    {
        // With MaxBallCount 50, BallCount 40 and EatBallCount 15, valid is -5, which is clamped to
        // 0.
        int valid = MonoSingleton<GameInfo>.Instance.MaxBallCount - (MonoSingleton<GameInfo>.Instance.BallCount + MonoSingleton<GameInfo>.Instance.EatBallCount);
        return Mathf.Max(0, valid);
    }
}
