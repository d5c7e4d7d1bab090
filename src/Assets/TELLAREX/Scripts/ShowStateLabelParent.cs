/*
 * Groups status UI transforms under generated UIPanel parents, keeping one list of panels per
 * category. Each panel takes children until it holds 30, and then a new panel is made. All three
 * public setters share SetParent, which creates each panel as a child of this object with this
 * object's layer and depth _depth.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 상태창 보여주는 라벨들이 개수가 많아지고 히어라키창으로 관리하기 어려우니 정리합시다!
/// </summary>
public class ShowStateLabelParent : BaseInstance<ShowStateLabelParent>
{
    // 상태창용 패널
    protected List<Transform> _panelShowParents = new List<Transform>();
    // 상태창에 기본 보여주는 라벨용 패널
    protected List<Transform> _panelShowLabelParents = new List<Transform>();
    // 체인킬용 패널
    protected List<Transform> _panelChainKillParents = new List<Transform>();

    // 깊이는 UI 깊이
    public int _depth = 15;

    public void SetShowParent(Transform child)
    {
        SetParent(child, ref _panelShowParents, _depth);
    }

    public void SetShowLabelParent(Transform child)
    {
        SetParent(child, ref _panelShowLabelParents, _depth);
    }


    public void SetChainKillParent(Transform child)
    {
        SetParent(child, ref _panelChainKillParents, _depth);
    }

    protected void SetParent(Transform child, ref List<Transform> list, int depth)
    {
        if (list.Count == 0)
        {
            GameObject panelParent = new GameObject();
            panelParent.layer = gameObject.layer;
            Help.SetParent(panelParent.transform, transform, Help.eSetAttachType.INIT);
            list.Add(panelParent.transform);
            panelParent.name = "Panel " + child.name + " " + list.Count.ToString();
            var panel = panelParent.AddComponent<UIPanel>();
            panel.depth = depth;
        }


        Transform curChild = list[list.Count - 1];
        // Only the last panel is checked. When it already holds 30 children, a second panel such
        // as "Panel <child> 2" is created. A child that already has a parent is left where it is,
        // although a new panel may still have been created on its behalf.
        if (30 <= curChild.childCount)
        {
            GameObject panelParent = new GameObject();
            panelParent.layer = gameObject.layer;
            Help.SetParent(panelParent.transform, transform, Help.eSetAttachType.INIT);
            list.Add(panelParent.transform);
            panelParent.name = "Panel " + child.name + " " + list.Count.ToString();
            var panel = panelParent.AddComponent<UIPanel>();
            panel.depth = depth;

            curChild = panelParent.transform;
        }

        if (null == child.parent)
        {
            Help.SetParent(child, curChild, Help.eSetAttachType.INIT);
        }
    }
}
