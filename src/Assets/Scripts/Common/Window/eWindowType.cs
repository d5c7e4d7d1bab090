/// <summary>
/// Five window kinds, numbered 0 (Window) to 4 (AniWindow).
/// </summary>
public enum eWindowType
{
    Window,
    Popup,
    Tab,
    MsgBox,
    AniWindow,
}
