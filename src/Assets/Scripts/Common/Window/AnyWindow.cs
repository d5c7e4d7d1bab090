/*
 * Window typed AniWindow, which BaseWindow's switches register with no WindowManager list.
 */
using UnityEngine;

public class AnyWindow : BaseWindow
{
    public override eWindowType WindowType { get { return eWindowType.AniWindow; } }
}
