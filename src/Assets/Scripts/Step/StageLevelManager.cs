/*
 * Holds stage-range settings parsed from the "StageLevel" XML and tracks which range applies to
 * the current stage. Init turns each entry into a StageLevelInfo with start/end stage bounds and,
 * for each object name, a list of "key:value" strings. Ids follow load order, then Reset selects
 * entry 0. CurrStageLvInfo only searches forward from the current entry, so Reset must run before
 * earlier stages can be matched again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageLevelManager : BaseManager<StageLevelManager>
{
    public class StageLevelInfo
    {
        public int id;
        public int start;
        public int end;

        /// <summary>
        /// Object name to key entries with the brackets stripped. For example,
        /// "[count:1,3][show:50,60]" splits on ']' into "[count:1,3", "[show:50,60" and "", which
        /// are stored as "count:1,3", "show:50,60" and "".
        /// </summary>
        public Dictionary<string, List<string>> objectList = new Dictionary<string, List<string>>();

        public int GetInt(string objectName, string keyName)
        {
            int result = 0;
            if (objectList.ContainsKey(objectName) == false)
                return result;

            foreach(string value in objectList[objectName])
            {
                string[] keyValue = value.Split(':');
                if (keyValue[0] == keyName)
                {
                    string[] range = keyValue[1].Split(',');
                    // Integer Random.Range excludes its upper bound, so "count:1,3" yields 1 or 2.
                    // An absent object or key gives 0.
                    result = Random.Range(int.Parse(range[0]), int.Parse(range[1]));
                    break;
                }
            }
            return result;
        }
        public float GetFloat(string objectName, string keyName)
        {
            float result = 0f;
            if (objectList.ContainsKey(objectName) == false)
                return result;

            foreach(string value in objectList[objectName])
            {
                string[] keyValue = value.Split(':');
                if (keyValue[0] == keyName)
                {
                    string[] range = keyValue[1].Split(',');
                    // Float Random.Range includes both bounds, so "show:50,60" yields any value
                    // from 50 to 60. An absent object or key gives 0.
                    result = Random.Range(float.Parse(range[0]), float.Parse(range[1]));
                    break;
                }
            }
            return result;
        }
        public string GetString(string objectName, string keyName)
        {
            if (objectList.ContainsKey(objectName) == false)
                return string.Empty;

            foreach(string value in objectList[objectName])
            {
                string[] keyValue = value.Split(':');
                if (keyValue[0] == keyName)
                {
                    // Returns the text between the first colon and any second colon.
                    return keyValue[1];
                }
            }
            return string.Empty;
        }
    }
    protected StageLevelInfo _stageLvInfo;
    public StageLevelInfo stageLvInfo
    {
        get { return _stageLvInfo; }
    }

    protected List<StageLevelInfo> _levelInfos = new List<StageLevelInfo>();

    public override void Init()
    {
        XmlBaseDoc xml = XmlManager.Instance.GetXml("StageLevel");

        foreach(string value in xml.GetIDString())
        {
            StageLevelInfo info = new StageLevelInfo();
            info.start = xml.GetInt(value, "Start");
            info.end = xml.GetInt(value, "End");

            string[] objects = xml.GetString(value, "Objects").Split(';');
            foreach (string objectName in objects)
            {
                string[] keyDatas = xml.GetString(value, objectName).Split(']');
                // Add throws if the Objects list names the same object twice in one entry.
                info.objectList.Add(objectName, new List<string>());
                foreach (string keyValue in keyDatas)
                {
                    info.objectList[objectName].Add(keyValue.Replace("[", string.Empty));
                }
            }

            // The id equals the list index, so GetStageInfo(id) returns this entry.
            // CurrStageLvInfo relies on this to step to the next entry.
            info.id = _levelInfos.Count;
            _levelInfos.Add(info);
        }

        Reset();
    }
    public override void Reset()
    {
        _stageLvInfo = GetStageInfo(0);
    }
    public StageLevelInfo CurrStageLvInfo(int stageId)
    {
        // Only when stageId falls outside the current range does this scan forward while entries
        // start at or before stageId. The last one whose end covers stageId is selected. For
        // ranges [1-10] and [11-20] with the first current, stageId 15 selects the second and
        // stops at the null third. If nothing matches, the old entry is kept.
        if ((_stageLvInfo.start > stageId) ||
            (_stageLvInfo.end < stageId))
        {
            int levelId = _stageLvInfo.id;
            StageLevelInfo info = GetStageInfo(++levelId);
            while (info != null &&
                (info.start <= stageId))
            {
                if (info.end >= stageId)
                {
                    _stageLvInfo = info;
                }

                info = GetStageInfo(++levelId);
            }
        }
        
        return _stageLvInfo;
    }
    /// <summary>
    /// Returns null for an index outside the loaded list.
    /// </summary>
    public StageLevelInfo GetStageInfo(int levelId)
    {
        StageLevelInfo info = null;

        if (0 <= levelId && 
            _levelInfos.Count > levelId)
        {
            info = _levelInfos[levelId];
        }
        return info;
    }
}
