/*
 * Shows and removes a single full-screen black panel while the escape key is blocked. Show(true)
 * loads the "BlackPanel" prefab under the UICamera, but only when no instance is registered.
 * Show(false) removes the registered panel, and OnEnter and Remove pair the WindowManager escape
 * request with this panel as its key.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackPausePanel : BaseInstance<BlackPausePanel>
{
    override public void OnEnter()
    {
        MonoSingleton<WindowManager>.Instance.ReqDisableEsc(this);
    }
    override public void Remove()
    {
        // The escape request is released before Destroy so that the lock keyed on this object is
        // lifted as the object goes away.
        MonoSingleton<WindowManager>.Instance.ReleaseDisableEsc(this);
        Destroy(this.gameObject);
        RenviliaLog.Log("BlackPausePanel Destroy");
    }
    /// <summary>
    /// 블랙패널 연출
    /// </summary>
    /// <param name="show">display control</param>
    public static void Show(bool show)
    {
        RenviliaLog.Log("BlackPausePanel " + show);

        if (show)
        {
            // This Instance check means repeated Show(true) calls create at most one panel.
            if (Instance != null)
                return;
            GameObject obj = Singleton<ResourceLoader>.Instance.LoadFromResource<GameObject>("BlackPanel");
            Transform parent = FindObjectOfType<UICamera>().transform;

            Help.SetParent(obj.transform, parent, Help.eSetAttachType.INIT);
        }
        else
        {
            if (Instance != null)
            {
                Instance.Remove();
            }
        }
    }

}
