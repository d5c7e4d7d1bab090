/*
 * Popup that registers itself in InstanceAvatar and hides itself in Awake. Show opens or closes it
 * and pairs ReqDisableEsc with ReleaseDisableEsc. Its OnDestroy skips the base unregistering.
 */
using UnityEngine;

public class PopupClickBlock : BasePopup {
    void Awake() {
        InstanceAvatar.Add(this);

        gameObject.SetActive(false);
    }

    protected override void OnDestroy() {
        InstanceAvatar.Remove<PopupClickBlock>();
    }

    public void Show(bool show) {
        if( show ) {
            OnWindow();
            MonoSingleton<WindowManager>.Instance.ReqDisableEsc(this);
        } else {
            OnClose();
            MonoSingleton<WindowManager>.Instance.ReleaseDisableEsc(this);
        }
    }
}
