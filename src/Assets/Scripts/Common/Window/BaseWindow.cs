/*
 * Base behaviour for NGUI windows. OnWindow plays an open sound, activates the object, copies the
 * parent's layer, plays the popup animation, and registers the window with WindowManager in the
 * list that WindowType picks. OnClose plays a close sound and unregisters. OnRemove and
 * destruction unregister without sound. All three go through RemoveWindow, which also deactivates
 * the object and destroys it when _selfDestroy is set. Subclasses mostly differ by overriding
 * WindowType. The static OnWindow and OnClose skip the sound, layer and animation steps and bypass
 * subclass overrides.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {
    /// <summary>
    /// When true, RemoveWindow destroys the GameObject as well as deactivating it.
    /// </summary>
    public bool _selfDestroy = false;

    /// <summary>
    /// Effect names passed to SoundManager; a null or empty name plays no sound.
    /// </summary>
    public string _onWindowSound = "UIPopOpen";
    public string _offWindowSound = "UIPopClose";

    public virtual eWindowType WindowType { get { return eWindowType.Window; } }

    protected virtual void Update()
    {

    }
    protected virtual void OnDestroy()
    {
        // Returns before RemoveWindow while the ApplicationIsQuitting flag is set, so no
        // WindowManager call happens then.
        if( MonoInstanceObject.ApplicationIsQuitting ) {
            return;
        }

        RemoveWindow(); 
    }

    public Transform Parent {
        get {
            return transform.parent;
        }

        set {
            Help.SetParent(transform, value, Help.eSetAttachType.RESTORE);
        }
    }

    public virtual void OnWindow() {
        if( InstanceAvatar.Get<SoundManager>() != null && !string.IsNullOrEmpty(_onWindowSound) ) {
            InstanceAvatar.Get<SoundManager>().PlayEffectSound( _onWindowSound, 1.0f );
        }

        gameObject.SetActive(true);
        // Copies the parent's layer onto this object only, not onto its children.
        if(transform.parent != null)
            gameObject.layer = transform.parent.gameObject.layer;

        OnPopupAnimation();
        // AniWindow and any other unlisted type fall through with no registration.
        switch (WindowType) {
            case eWindowType.Window:
                MonoSingleton<WindowManager>.Instance.AddWindow(this);
                break;

            case eWindowType.Popup:
            case eWindowType.Tab:
                MonoSingleton<WindowManager>.Instance.AddPopupWindow(this);
                break;

            case eWindowType.MsgBox:
                MonoSingleton<WindowManager>.Instance.AddMsgBox(this);
                break;
        }
    }

    public virtual void OnClose() {
        if (InstanceAvatar.Get<SoundManager>() != null && !string.IsNullOrEmpty(_offWindowSound) ) {
            InstanceAvatar.Get<SoundManager>().PlayEffectSound( _offWindowSound, 1.0f );
        }

        RemoveWindow();
    }

    public virtual void OnRemove() {
        RemoveWindow();
    }

    protected void RemoveWindow() {
        switch (WindowType) {
            case eWindowType.Window:
                MonoSingleton<WindowManager>.Instance.RemoveWindow(this);
                break;

            case eWindowType.Popup:
            case eWindowType.Tab:
                MonoSingleton<WindowManager>.Instance.RemovePopupWindow(this);
                break;

            case eWindowType.MsgBox:
                MonoSingleton<WindowManager>.Instance.RemoveMsgBox(this);
                break;
        }

        // Deactivation follows unregistering. With _selfDestroy set, Destroy later runs OnDestroy,
        // which calls RemoveWindow a second time.
        gameObject.SetActive(false);
        if (_selfDestroy)
            GameObject.Destroy(gameObject);
    }

    public virtual void OnPopupAnimation() {
        Animation ani = GetComponent<Animation>();
        if (ani != null) {
            ani.Play("PopupAni");
        }
    }

    /// <summary>
    /// Refreshes every active UIPanel on this object and below it.
    /// </summary>
    public virtual void EndPopupAni() {
        var panels = gameObject.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel p in panels) {
            p.Refresh();
        }
    }

    static public void OnWindow(BaseWindow win) {
        win.gameObject.SetActive(true);

        switch (win.WindowType) {
            case eWindowType.Window:
                MonoSingleton<WindowManager>.Instance.AddWindow(win);
                break;

            case eWindowType.Popup:
            case eWindowType.Tab:
                MonoSingleton<WindowManager>.Instance.AddPopupWindow(win);
                break;

            case eWindowType.MsgBox:
                MonoSingleton<WindowManager>.Instance.AddMsgBox(win);
                break;
        }
    }

    static public void OnClose(BaseWindow win) {
        win.RemoveWindow();
    }
}
