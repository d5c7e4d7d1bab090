/*
 * A busy spinner shared by any number of requesters. Indicator forwards to a lazily created
 * Popup_Process_Indicator, which stays active while at least one requester is listed and blocks
 * escape for each one. Close drops all requests at once.
 */
using System.Collections.Generic;

using UnityEngine;

public class Indicator
{
    public static void Show(bool show, object o)
    {
        Popup_Process_Indicator.Instance.Show(show, o);
    }
    public static void Close()
    {
        Popup_Process_Indicator.Instance.Close();
    }
}

public class Popup_Process_Indicator : MonoBehaviour
{
    /// <summary>
    /// Instance fills this lazily and OnDestroy resets it, so the next access after destruction
    /// loads a new panel.
    /// </summary>
    static Popup_Process_Indicator _indicator;

    protected List<object> _disableEscReqLIST = new List<object>();
    protected float _elapsedTime;

    public UISprite _uiIndicator;

    public static Popup_Process_Indicator Instance
    {
        get
        {
            if (_indicator == null)
            {
                _indicator = Create();
            }

            return _indicator;
        }
    }

    void OnDestroy()
    {
        _indicator = null;
    }

    void Update()
    {
        _elapsedTime += Time.deltaTime;
        // Wraps once per second, so the fill runs from 0 to 1 over and over. For example, 0.98
        // plus a 0.05 frame gives 0.03.
        if (1.0f <= _elapsedTime)
        {
            _elapsedTime -= 1.0f;
        }

        _uiIndicator.fillAmount = _elapsedTime;
    }

    public void Show(bool show, object req)
    {
        if (show)
        {
            _elapsedTime = 0.0f;
            MonoSingleton<WindowManager>.Instance.ReqDisableEsc(req);
            // Each requester is listed once. With A and B shown, hiding A keeps the spinner
            // visible and hiding B then hides it.
            if (!_disableEscReqLIST.Contains(req))
                _disableEscReqLIST.Add(req);
        }
        else
        {
            _disableEscReqLIST.Remove(req);
            MonoSingleton<WindowManager>.Instance.ReleaseDisableEsc(req);
        }
        gameObject.SetActive(0 < _disableEscReqLIST.Count);
    }
    public void Close()
    {
        foreach (object o in _disableEscReqLIST)
            MonoSingleton<WindowManager>.Instance.ReleaseDisableEsc(o);
        _disableEscReqLIST.Clear();
        gameObject.SetActive(false);
    }



    public static Popup_Process_Indicator Create()
    {
        GameObject objANI = Singleton<ResourceLoader>.Instance.LoadFromResource<GameObject>("process_indicator_panel_15");
        Transform parent = null;
        // The parent is null, so the panel is attached with no parent.
        Help.SetParent(objANI.transform, parent, Help.eSetAttachType.INIT);

        return objANI.GetComponent<Popup_Process_Indicator>();
    }
}
