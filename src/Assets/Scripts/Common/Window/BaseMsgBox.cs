/*
 * Window typed MsgBox, so BaseWindow opens and closes it through WindowManager's message-box
 * calls.
 */
using UnityEngine;

public class BaseMsgBox : BaseWindow
{
    public override eWindowType WindowType { get { return eWindowType.MsgBox; } }
}
