/*
 * Pops up a message box with a title, body text and OK and Cancel callbacks, stacked above any
 * earlier boxes. Every Create overload ends in the parent-only one, which loads the "MsgBox"
 * prefab, attaches it under the given parent or the UICamera and calls OnWindow. The other
 * overloads then fill the labels from UI text ids or from literal strings. Each callback list runs
 * at most once, and OK suppresses Cancel.
 */
using UnityEngine;

public class MsgBox : BaseMsgBox
{
    /// <summary>
    /// Counts the live boxes and is shared by every MsgBox; Awake increments it and OnDestroy
    /// decrements it.
    /// </summary>
    protected static int _msgCount = 0;

    public delegate void onButton();
    protected onButton _onOK;
    protected onButton _onCancel;

    /// <summary>
    /// These setters append with +=, so assigning OnOK twice keeps both handlers.
    /// </summary>
    public onButton OnOK { set { _onOK += value; } }
    public onButton OnCancel { set { _onCancel += value; } }

    public UILabel _uiLabelTitle;
    public UILabel _uiLabelComment;

    void Awake()
    {
        // The first box gets depth 30 and a second box opened over it gets 31, so the newest box
        // draws on top.
        GetComponent<UIPanel>().depth = 30 + _msgCount;
        _msgCount++;
    }
    protected override void OnDestroy()
    {
        _msgCount--;

        if (_onCancel != null)
        {
            // The field is cleared before the call, so a handler that closes or destroys the box
            // cannot run Cancel twice. It also means any destruction that does not go through OK
            // counts as a cancel.
            onButton fn = _onCancel;
            _onCancel = null;
            fn();
        }

        base.OnDestroy();
    }

    public override void OnClose()
    {
        if (_onCancel != null)
        {
            onButton fn = _onCancel;
            _onCancel = null;
            fn();
        }

        base.OnClose();
        Destroy(gameObject);
    }

    public void OnClickOK()
    {
        if (_onOK != null)
        {
            onButton fn = _onOK;
            _onOK = null;
            fn();
        }
        // Cancel is dropped so the later OnDestroy does not fire it after OK. base.OnClose is
        // called directly to skip this class's OnClose, which would run Cancel.
        _onCancel = null;

        base.OnClose();
        Destroy(gameObject);
    }
    public void OnClickCancel()
    {
        OnClose();
    }



    /// <summary>
    /// This is the base overload. For example, Create(msgID, titleID) calls Create(msgID), which
    /// calls this one and sets the body, and then the title is set.
    /// </summary>
    public static MsgBox Create(Transform parent = null)
    {
        if (parent == null)
        {
            parent = Parent;
        }

        GameObject obj = Singleton<ResourceLoader>.Instance.LoadFromResource<GameObject>("MsgBox");
        Help.SetParent(obj.transform, parent, Help.eSetAttachType.RESTORE);

        MsgBox ret = obj.GetComponent<MsgBox>();
        ret.OnWindow();
        return ret;
    }
    public static MsgBox Create(int msgID, Transform parent = null)
    {
        if (parent == null)
        {
            parent = Parent;
        }
        MsgBox ret = Create(parent);
        ret._uiLabelComment.text = SlXmlMgr.Instance.GetUIText(msgID);
        return ret;
    }
    public static MsgBox Create(int msgID, int titleID, Transform parent = null)
    {
        if (parent == null)
        {
            parent = Parent;
        }
        MsgBox ret = Create(msgID, parent);
        ret._uiLabelTitle.text = SlXmlMgr.Instance.GetUIText(titleID);
        return ret;
    }
    public static MsgBox Create(string comment, Transform parent = null)
    {
        if (parent == null)
        {
            parent = Parent;
        }
        MsgBox ret = Create(parent);
        ret._uiLabelComment.text = comment;
        return ret;
    }
    /// <summary>
    /// Unlike the other overloads, parent has no default here, but null still falls back to Parent.
    /// </summary>
    public static MsgBox Create(string comment, string title, Transform parent)
    {
        if (parent == null)
        {
            parent = Parent;
        }

        MsgBox ret = Create(comment, parent);
        ret._uiLabelTitle.text = title;
        return ret;
    }
    public static Transform Parent
    {
        get { return FindObjectOfType<UICamera>().transform; }
    }
}
