/*
 * Pools effect objects by name so each is loaded once and then reused. Create takes a pooled
 * instance or loads the asset whose path the Effect XML lists for the name, then parents it.
 * Release deactivates an effect and returns it to its name's pool under a UI or default parent.
 * Instances are named after their effect so that Release files them under the key GetEffect looks
 * up.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : BaseManager<EffectManager>
{
    protected XmlBaseDoc _xml;

    public GameObject _goDefaultParent;
    public GameObject _goUIParent;

    protected Dictionary<string, List<Effect>> _effectLIST = new Dictionary<string, List<Effect>>();

    public Effect Create(string effectName, Transform parentTrans = null)
    {
        if (null == parentTrans)
        {
            // With no parent given, effects go under the UI parent.
            parentTrans = _goUIParent.transform;
        }

        return GetEffect(effectName, parentTrans);
    }

    public void Release(Effect effect)
    {
        effect.gameObject.SetActive(false);

        if(false == _effectLIST.ContainsKey(effect.name))
        {
            _effectLIST.Add(effect.name, new List<Effect>());
        }

        // Skips an effect already pooled, so releasing twice does not hand it out twice.
        if(false == _effectLIST[effect.name].Contains(effect))
        {
            _effectLIST[effect.name].Add(effect);
        }

        if(effect.gameObject.layer == 5) // NGUI
        {
            Help.SetParent(effect.transform, _goUIParent.transform, Help.eSetAttachType.NONE);
        }
        else
        {
            Help.SetParent(effect.transform, _goDefaultParent.transform, Help.eSetAttachType.NONE);
        }
    }

    protected Effect GetEffect(string effectName, Transform parentTrans)
    {
        Effect effect = null;
        if (_effectLIST.ContainsKey(effectName))
        {
            var list = _effectLIST[effectName];

            if(0 < list.Count)
            {
                // Takes the oldest pooled instance first.
                effect = list[0];
                list.RemoveAt(0);
            }
        }

        if (null == effect)
        {
            var go = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(GetPath(effectName), true);
            effect = go.GetComponent<Effect>();
            // Naming the instance after its key is what lets Release return it to the right pool.
            effect.name = effectName;

            if (null != parentTrans)
            {
                Help.SetParent(effect.transform, parentTrans, Help.eSetAttachType.RESTORE);
            }
        }
        else
        {
            if (null != parentTrans)
            {
                Help.SetParent(effect.transform, parentTrans, Help.eSetAttachType.RESTORE);
            }

            // Only reused instances are Reset; a freshly loaded one starts as loaded.
            effect.Reset();
        }

        return effect;
    }

    protected string GetPath(string effectName)
    {
        // The Effect XML is fetched once and cached.
        if (null == _xml)
        {
            _xml = Singleton<XmlManager>.Instance.GetXml("Effect");
        }

        return _xml.GetString(effectName, Static._data);
    }
}
