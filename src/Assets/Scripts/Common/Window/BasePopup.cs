/*
 * Window typed Popup, so BaseWindow registers it through AddPopupWindow and RemovePopupWindow.
 */
using UnityEngine;

public class BasePopup : BaseWindow
{
    public override eWindowType WindowType { get { return eWindowType.Popup; } }
}
