/*
 * Caches parsed XML data documents by string key in a singleton, loading a fixed set of resources
 * when it is constructed. LoadXml parses a path and registers the result through AddXml. GetXml
 * returns the cached document, or loads it on demand when a path is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class XmlManager : Singleton<XmlManager>
{
    protected Dictionary<string, XmlBaseDoc> _xmlLIST = new Dictionary<string, XmlBaseDoc>();

    public XmlManager()
    {
        Init();
    }

    protected void Init()
    {
        LoadXml("StageLevel", "Datas/Xml/StageLevel");
        LoadXml("AssetPath", "Datas/Xml/AssetPath");
        LoadXml("ObjectInfo", "Datas/Xml/ObjectInfo");
        LoadXml("StringData", "Datas/Xml/StringData");

        LoadXml("PickAxeUprade", "Datas/Xml/PickAxeUprade");

        LoadXml("Effect", "Datas/Xml/Effect");
        LoadXml("Sound", "Datas/Xml/Sound");

        LoadXml("Buff", "Datas/Xml/Item/Buff");

        LoadXml("Character", "Datas/Xml/Character");

        LoadXml("Inapp", "Datas/Xml/Inapp");
        LoadXml("Item", "Datas/Xml/Item");

        LoadXml("ShopGoods", "Datas/Xml/ShopGoods");

        LoadXml("ExplodeManager", "Datas/Xml/Script/ExplodeManager");

        LoadXml("ChainKill", "Datas/Xml/Script/ChainKill");

        LoadXml("GoogleAchieve", "Datas/Xml/GoogleAchieve");
        LoadXml("GoogleLeaderboard", "Datas/Xml/GoogleLeaderboard");
    }

    public XmlBaseDoc LoadXml(string key, string path)
    {
        var xml = new XmlBaseDoc();
        xml.LoadXml(path);
        AddXml(key, xml);

        return xml;
    }

    public void AddXml(string key, XmlBaseDoc xml)
    {
        // A key that is already present is overwritten after a warning, so a later load under the
        // same key replaces the earlier document.
        if (false == _xmlLIST.ContainsKey(key))
        {
            _xmlLIST.Add(key, null);
        }
        else
        {
            Debug.LogWarning("Already exist xml, this will changed " + key);
        }

        _xmlLIST[key] = xml;
    }

    public XmlBaseDoc GetXml(string key, string path = "")
    {
        XmlBaseDoc result = null;
        if(_xmlLIST.ContainsKey(key))
        {
            result = _xmlLIST[key];
        }

        // With an absent key and an empty path this returns null. ExplodeManager passes
        // string.Empty, so it relies on its keys being preloaded in Init.
        if(null == result && false == string.IsNullOrEmpty(path))
        {
            result = LoadXml(key, path);
        }

        return result;
    }
}
