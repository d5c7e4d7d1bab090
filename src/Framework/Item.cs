/*
 * Serializable item count and key; its limit and save flag are read from the Item XML row for
 * _index on every access.
 */
using System;

using UnityEngine;

[Serializable]
public class Item
{
    public int _count;
    public string _index = string.Empty;

    public int Max
    {
        get
        {
            XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml("Item");
            return xml.GetInt(_index, "max");
        }
    }

    public bool isSave
    {
        get
        {
            // Without a key the item never counts as saved.
            if (string.IsNullOrEmpty(_index))
            {
                return false;
            }

            XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml("Item");
            return 0 != xml.GetInt(_index, "save");
        }
    }
}
