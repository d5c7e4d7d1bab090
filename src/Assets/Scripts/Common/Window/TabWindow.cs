/*
 * Tab popup whose OnWindow and OnClose return early when it is already open or closed, so sounds
 * and registration are not repeated.
 */
using UnityEngine;

public class TabWindow : BasePopup
{
    public override eWindowType WindowType { get { return eWindowType.Tab; } }

    public override void OnWindow() {
        if (gameObject.activeSelf)
            return;

        base.OnWindow();
    }

    public override void OnClose() {
        if (gameObject.activeSelf == false)
            return;

        base.OnClose();
    }
}
