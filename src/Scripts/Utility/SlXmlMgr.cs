/*
 * Holds XML data tables in memory and answers typed lookups. AddTable parses a document whose Root
 * holds Node elements and takes each node's first child as an integer key. It stores the nodes
 * under the lower-cased table name twice: sorted by key for key lookups, and in document order for
 * index and name lookups. The constructor picks the language from PlayerPrefs, falling back to the
 * system language, and the language-aware getters choose column names from it. Instance creates
 * the object lazily, without locking.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class SlXmlMgr
{
    /// <summary>
    /// Every constructor call overwrites this, so a directly constructed manager replaces the one
    /// Instance returns.
    /// </summary>
    static SlXmlMgr XML;

    /// <summary>
    /// Table name to key to node, with keys taken from each Node's first child.
    /// </summary>
    SortedList<string, SortedList<int, XmlNode>> tables = new SortedList<string, SortedList<int, XmlNode>>();
    /// <summary>
    /// The same nodes per table in document order; nodes that failed to key are left out, so
    /// indexes count only keyed nodes.
    /// </summary>
    SortedList<string, List<XmlNode>> tablesList = new SortedList<string, List<XmlNode>>();

	protected int _baseLangIndex = 1;

    /// <summary>
    /// The full language name is the column read by GetUIText and GetErrorText; the short form is
    /// appended to column names in GetText.
    /// </summary>
    public string _language = "KOREA";
    string _langShort = "KO";

    public SlXmlMgr()
    {
        XML = this;
		_baseLangIndex = emSystemLanguage.Language();
		int lang = PlayerPrefs.GetInt(Static._language, _baseLangIndex);
        ChangeLanuage(lang);
    }

    public static SlXmlMgr Instance
    {
        get
        {
            if (XML == null)
                XML = new SlXmlMgr();
            return XML;
        }
    }
	

    public string Langshort
    {
        get
        {
			return _langShort;
        }
    }

    ~SlXmlMgr()
    {
    }

    public void ChangeLanuage(int lang)
    {
		// Only English is recognised; every other value maps to Korean, but the raw lang is still
		// saved to PlayerPrefs.
		switch((emLanguage)lang)
		{
		case emLanguage.Language_English:
			{
				_language = "ENGLISH";
            	_langShort = "EN";
			}
			break;
		default:
			{
				_language = "KOREA";
            	_langShort = "KO";
			}
			break;
		}
		PlayerPrefs.SetInt(Static._language, lang);
    }

    public bool HasTable(string name)
    {
        // Table names are case-insensitive because each table-name method lower-cases them.
        name = name.ToLower();
        if (tables.ContainsKey(name))
            return true;

        return false;
    }

	public bool AddTable(string name, string table)
    {
        name = name.ToLower();
        // A name already loaded is kept, the new text is not parsed and false is returned.
        if (tables.ContainsKey(name))
            return false;

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(table);

        // Only Node elements directly under a top-level Root element are read.
        XmlNode root = doc.SelectSingleNode("Root");
        XmlNodeList nodeList = root.SelectNodes("Node");

        SortedList<int, XmlNode> nodesByKey = new SortedList<int, XmlNode>(nodeList.Count);
        List<XmlNode> nodesInOrder = new List<XmlNode>();
        foreach (XmlNode item in nodeList)
        {
            // The key is the trimmed text of the first child, whatever its tag, e.g. <Node><ID> 42
            // </ID>...</Node> gets key 42.
            string index = item.FirstChild.InnerText.Trim();
            try
            {
                // A non-numeric or duplicate key throws here, and that node is logged and skipped;
                // the in-order add comes after, so both lists stay in step.
                nodesByKey.Add(System.Convert.ToInt32(index), item);
                nodesInOrder.Add(item);
			}
			catch(System.Exception e)
			{
				Debug.LogWarning(name + " : " + index + " :  : " + e.ToString());
			}
        }

        tables.Add(name, nodesByKey);
        tablesList.Add(name, nodesInOrder);
        return true;
    }

    public bool RemoveTable(string name)
    {
        name = name.ToLower();
        if (!tables.ContainsKey(name))
            return false;

        tablesList.Remove(name);
        tables.Remove(name);
        return true;
    }

    /// <summary>
    /// Counts keyed nodes; returns 0 for an unknown table.
    /// </summary>
    public int GetCount(string table)
    {
        table = table.ToLower();
        if (!tables.ContainsKey(table))
            return 0;

        SortedList<int, XmlNode> nodeList = tables[table];
        if (nodeList == null)
            return 0;

        return nodeList.Count;
    }

    public float GetFloatByIndex(string tableName, string nodeName, int index)
    {
        // Convert.ToSingle turns a null (missing) value into 0 and parses with the current
        // culture; non-numeric text throws.
        return System.Convert.ToSingle(GetStringByIndex(tableName, nodeName, index));
    }

    public float GetFloat(string tableName, string nodeName, int key)
    {
        return System.Convert.ToSingle(GetString(tableName, nodeName, key));
    }

	/// <summary>
	/// 인덱스로 int형을 얻어온다.
	/// </summary>
	/// <returns>The int of<see cref="System.Int32"/>.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="nodeName">Node name.</param>
	/// <param name="index">Index.</param>
    public int GetIntByIndex(string tableName, string nodeName, int index)
    {
        // A missing value or an index past the end reads as 0.
        return System.Convert.ToInt32(GetStringByIndex(tableName, nodeName, index));
    }

	/// <summary>
	/// 키값을 통해 int형을 얻어온다.
	/// </summary>
	/// <returns>The int of<see cref="System.Int32"/>.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="nodeName">Node name.</param>
	/// <param name="key">Key.</param>
    public int GetInt(string tableName, string nodeName, int key)
    {
		try 
		{
			// Unlike the other typed getters, a parse failure here is logged and 0 is returned
			// instead of throwing.
			return System.Convert.ToInt32(GetString(tableName, nodeName, key));
		}
		catch(System.Exception e)
		{
			Debug.LogWarning(tableName + " : " + nodeName + " : " + key + "\n" + e.ToString());
		}
		return 0;
    }

    public long GetLongByIndex(string tableName, string nodeName, int index)
    {
        return System.Convert.ToInt64(GetStringByIndex(tableName, nodeName, index));
    }

    public long GetLong(string tableName, string nodeName, int key)
    {
        return System.Convert.ToInt64(GetString(tableName, nodeName, key));
    }

	/// <summary>
	/// 인덱스를통해 bool형을 얻어온다.
	/// </summary>
	/// <returns><c>true</c>, if by index was getted, <c>false</c> otherwise.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="nodeName">Node name.</param>
	/// <param name="index">Index.</param>
    public bool GetBoolByIndex(string tableName, string nodeName, int index)
    {
        // Any non-zero integer is true and a missing value is false; text such as "true" throws.
        int get = System.Convert.ToInt32(GetStringByIndex(tableName, nodeName, index));
        return get == 0 ? false : true;
    }

	/// <summary>
	/// 키값으로 bool형을 얻어온다.
	/// </summary>
	/// <returns><c>true</c>, if was getted, <c>false</c> otherwise.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="nodeName">Node name.</param>
	/// <param name="key">Key.</param>
    public bool GetBool(string tableName, string nodeName, int key)
    {
        int get = System.Convert.ToInt32(GetString(tableName, nodeName, key));
        return get == 0 ? false : true;
    }

    public string GetStringByIndex(string tableName, string nodeName, int index)
    {
        tableName = tableName.ToLower();
		if(!tables.ContainsKey(tableName))
			return null;

        List<XmlNode> nodeList = tablesList[tableName];
        // index is a position in document order, not a key.
        if (nodeList == null || nodeList.Count <= index)
            return null;

        XmlNode node = nodeList[index];
		if (node == null)
            return null;
		
        // nodeName is an XPath relative to the node, usually a child element name.
        XmlNode inode = node.SelectSingleNode(nodeName);
		if (inode == null)
			return null;
		
		return inode.InnerText.Trim();
    }
	
	/// <summary>
	/// 이름을 통해 호출
	/// </summary>
	/// <returns>The string by name.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="nodeName">Node name.</param>
	/// <param name="name">Name.</param>
	public string GetStringByName(string tableName, string nodeName, string name)
    {
        tableName = tableName.ToLower();
		if(!tables.ContainsKey(tableName))
			return null;
		
        List<XmlNode> nodeList = tablesList[tableName];

		for(int i = 0; i < nodeList.Count; i++)
		{
            XmlNode node = nodeList[i];
			// Compares the trimmed text of each node's Name child exactly and returns the column
			// from the first match.
			XmlNode iNode = node.SelectSingleNode("Name");
			if(iNode.InnerText.Trim() == name)
			{
	            XmlNode inode = node.SelectSingleNode(nodeName);
				if (inode == null)
					return null;
				
				return inode.InnerText.Trim();
			}
		}		
        return null;
    }

    /// <summary>
    /// Returns null for an unknown table, key or column; the typed getters turn that null into 0 or
    /// false.
    /// </summary>
    public string GetString(string tableName, string nodeName, int key)
    {
        tableName = tableName.ToLower();
        if (!tables.ContainsKey(tableName))
            return null;

        SortedList<int, XmlNode> nodeList = tables[tableName];
        if (nodeList == null)
            return null;

        if (nodeList.ContainsKey(key))
        {
            XmlNode node = nodeList[key].SelectSingleNode(nodeName);
            if (node != null)
            {
                return node.InnerText.Trim();
            }
        }

        return null;
    }
	
	/// <summary>
	/// Reads a column from a node the caller already holds, with the same trim and null rules.
	/// </summary>
	public string GetString(XmlNode node, string nodeName)
	{
        XmlNode inode = node.SelectSingleNode(nodeName);
		if (inode == null)
			return null;
		
		return inode.InnerText.Trim();		
	}

    public string GetText(string tableName, string nodeName, int key)
    {
        // The column is the base name plus the short language, e.g. "Title" in English reads
        // "TitleEN".
        return GetString(tableName, nodeName + _langShort, key);
    }

	/// <summary>
	/// Gets the UI text.
	/// </summary>
	/// <returns>The UI text.</returns>
	/// <param name="key">Key.</param>
    public string GetUIText(int key)
    {
		// Reads the "string" table, in the column named after the full language.
		return GetString("string", _language, key);
    }

	/// <summary>
	/// Gets the error text.
	/// </summary>
	/// <returns>The error text.</returns>
	/// <param name="key">Key.</param>
    public string GetErrorText(int key)
    {
		return GetString("errorCode_list", _language, key);
    }

	/// <summary>
	/// 인덱스를 통해 이름을 얻어온다.
	/// </summary>
	/// <returns>The name by index.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="index">Index.</param>
    public string GetNameByIndex(string tableName, int index)
    {
		// Only English selects the E columns; every other language reads the K columns.
		if (_language == "ENGLISH")
        	return GetStringByIndex(tableName, "NameE", index);
		else
        	return GetStringByIndex(tableName, "NameK", index);
    }

	/// <summary>
	/// 키값을 통해서 이름을 얻어온다.
	/// </summary>
	/// <returns>The name.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="key">Key.</param>
    public string GetName(string tableName, int key)
    {
		if (_language == "ENGLISH")
        	return GetString(tableName, "NameE", key);
		else
        	return GetString(tableName, "NameK", key);
    }
	
	/// <summary>
	/// ExplaneK or ExplaneE 를 읽어온다
	/// </summary>
	/// <returns>The explane.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="key">Key.</param>
    public string GetExplane(string tableName, int key)
    {
		if (_language == "ENGLISH")
        	return GetString(tableName, "ExplaneE", key);
		else
        	return GetString(tableName, "ExplaneK", key);
    }

	/// <summary>
	/// DescK or DescE 를 읽어온다
	/// </summary>
	/// <returns>The desc.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="key">Key.</param>
	public string GetDesc(string tableName, int key)
    {
		if (_language == "ENGLISH")
        	return GetString(tableName, "DescE", key);
		else
        	return GetString(tableName, "DescK", key);
    }
	
	
	/// <summary>
	/// Checks only that the table holds the key, not any column.
	/// </summary>
	public bool ContainKey(string tableName, int key)
	{        
		tableName = tableName.ToLower();
        if (!tables.ContainsKey(tableName))
            return false;

        SortedList<int, XmlNode> nodeList = tables[tableName];
        if (nodeList == null)
            return false;

        if (nodeList.ContainsKey(key))
        {
          return true;  
        }
		
		return false;
	}
}
