/*
 * Holds a two-level string table parsed from XML. Each Node under Root is keyed by its ID text,
 * and every child element of that node becomes an entry named by the element. The typed getters
 * look values up by ID and element name and return 0 or empty on any miss or parse failure. Add
 * and SetData fill the table, and Save writes it back with only the ID, Desc and Data elements per
 * node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

public class XmlBaseDoc
{
    public class XmlData
    {
        public Dictionary<string, string> _dataS = new Dictionary<string, string>();
    }

    protected Dictionary<string, XmlData> _dataS = new Dictionary<string, XmlData>();

    public int Count
    {
        get
        {
            return _dataS.Count;
        }
    }

    /// <summary>
    /// If the asset is missing, the method returns and the table is unchanged; showMsg is passed to
    /// the loader.
    /// </summary>
    public virtual void LoadXml(string xmlPath, bool showMsg = true)
    {
        var xmlAsset = ResourceLoader.Instance.GetAsset<TextAsset>(xmlPath, showMsg);

        if (xmlAsset == null)
        {
            return;
        }

        LoadXmlFromText(xmlAsset.text);
    }

    // 이미 읽은 문자열을 파싱	
    public void LoadXmlFromText(string text)
    {
        // 자 파싱!	
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external entities and DTDs are not fetched while parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(text);

        // A missing Root element, or a Node without an ID element, makes the next member access
        // throw NullReferenceException.
        XmlNode root = xmlDoc.SelectSingleNode("Root");
        XmlNodeList xmlNodeList = root.SelectNodes("Node");

        foreach (XmlNode chNode in xmlNodeList)
        {
            string id = chNode.SelectSingleNode("ID").InnerText.Trim();

            // The ID element is itself a child of the node, so it is stored too, under the name
            // "ID" with the id as its value.
            XmlNode tNode = chNode.FirstChild;
            while (tNode != null)
            {
                if (tNode.Name == "#comment")
                {
                    tNode = tNode.NextSibling;
                    continue;
                }

                string val = tNode.InnerText.Trim();
                // Parsing a second text into the same instance merges with the existing data;
                // repeated pairs are logged by Add and the first value is kept.
                Add(id, tNode.Name, val);
                tNode = tNode.NextSibling;
            }
        }
    }

    /// <summary>
    /// Throws FormatException if any ID is not an integer.
    /// </summary>
    public int[] GetIDInt()
    {
        List<int> temp = new List<int>();
        foreach (string m_str in _dataS.Keys)
        {
            temp.Add(int.Parse(m_str));
        }
        return temp.ToArray();
    }

    public string[] GetIDString()
    {
        string[] temp = new string[_dataS.Count];
        _dataS.Keys.CopyTo(temp, 0);
        return temp;
    }

    public void Add(object key, string secondKey, string val)
    {
        // Null or empty values are dropped, so an empty element reads the same as an absent one. A
        // repeated second key makes Dictionary.Add throw; the exception is caught and logged, and
        // the first value stays.
        if (string.IsNullOrEmpty(val))
            return;

        string szKey = key.ToString();

        XmlData item = null;
        if (!_dataS.ContainsKey(szKey))
        {
            _dataS.Add(szKey, new XmlData());
        }
        item = _dataS[szKey];
        try
        {
            item._dataS.Add(secondKey, val);
        }
        catch
        {
            RenviliaLog.LogE("Already exist key : " + key + " " + secondKey);
        }
    }

    public int GetInt(object key, string secondKey)
    {
        string szKey = key.ToString();
        int retVal = 0;
        if (!_dataS.ContainsKey(szKey))
        {
            return retVal;
        }

        if (_dataS[szKey]._dataS.ContainsKey(secondKey))
        {
            // TryParse leaves 0 on failure: "12" gives 12, while "abc" or a missing entry gives 0.
            // The parse uses the current culture's number format.
            int.TryParse(_dataS[szKey]._dataS[secondKey], out retVal);
        }
        return retVal;
    }

    public float GetFloat(object key, string secondKey)
    {
        string szKey = key.ToString();
        float retVal = 0;
        if (!_dataS.ContainsKey(szKey))
        {
            return retVal;
        }

        if (_dataS[szKey]._dataS.ContainsKey(secondKey))
        {
            float.TryParse(_dataS[szKey]._dataS[secondKey], out retVal);
        }
        return retVal;
    }

    public long Getlong(object key, string secondKey)
    {
        string szKey = key.ToString();
        long retVal = 0;
        if (!_dataS.ContainsKey(szKey))
        {
            return retVal;
        }

        if (_dataS[szKey]._dataS.ContainsKey(secondKey))
        {
            long.TryParse(_dataS[szKey]._dataS[secondKey], out retVal);
        }
        return retVal;
    }

    public string GetString(object key, string secondKey)
    {
        string szKey = key.ToString();
        string retVal = string.Empty;
        if (!_dataS.ContainsKey(szKey))
        {
            return retVal;
        }

        return _dataS[szKey]._dataS.ContainsKey(secondKey) ? _dataS[szKey]._dataS[secondKey] : retVal;
    }

    /// <summary>
    /// Unlike Add, this stores empty strings and overwrites existing values.
    /// </summary>
    public void SetData(object key, object secondKey, object val)
    {
        string szKey = key.ToString();
        string szSecondKey = secondKey.ToString();
        string szVal = val.ToString();

        if (!_dataS.ContainsKey(szKey))
        {
            _dataS.Add(szKey, new XmlData());
        }

        if (!_dataS[szKey]._dataS.ContainsKey(secondKey.ToString()))
        {
            _dataS[szKey]._dataS.Add(szSecondKey, string.Empty);
        }

        _dataS[szKey]._dataS[szSecondKey] = val.ToString();
    }

    /// <summary>
    /// Each node is written with only Desc and Data beside its ID, so other stored elements are
    /// left out and missing ones become empty elements.
    /// </summary>
    public void Save(string path)
    {
        /*
         * dataS 객체에 내용이 있어야함.
         * XML 문서 객체 생성
         * Root 에 자식 노드 추가 후 데이터 적용 후 XML 문서 객체로 데이터스의 내용을 복제
       */
        XmlDocument xmlDoc = new XmlDocument();

        // declearation
        XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
        xmlDoc.AppendChild(xmldecl);

        // root
        XmlElement root = xmlDoc.CreateElement("Root");
        xmlDoc.AppendChild(root);

        string nodeName = "Node";
        string idName = "ID";
        string descName = "Desc";
        string dataName = "Data";
        //Node
        foreach (string key in _dataS.Keys)
        {
            //<Node>
            XmlNode nodeNode = xmlDoc.CreateElement(nodeName);
            root.AppendChild(nodeNode);

            //<ID>
            XmlNode idNode = xmlDoc.CreateElement(idName);
            idNode.InnerText = key;
            XmlNode descNode = xmlDoc.CreateElement(descName);
            descNode.InnerText = GetString(key, descName);

            XmlNode dataNode = xmlDoc.CreateElement(dataName);
            dataNode.InnerText = GetString(key, dataName);

            nodeNode.AppendChild(idNode);          //<ID>
            nodeNode.AppendChild(descNode);
            nodeNode.AppendChild(dataNode);
        }

        string savepath = path;
        // The directory is everything before the last '/', so "a/b/c.xml" creates "a/b". A path
        // with no '/' creates no directory.
        int idx = savepath.LastIndexOf('/');
        if (0 <= idx)
        {
            savepath = savepath.Remove(idx);
        }

        if (0 <= idx && !Directory.Exists(savepath))
        {
            Directory.CreateDirectory(savepath);
        }

        xmlDoc.Save(path);
    }
}
