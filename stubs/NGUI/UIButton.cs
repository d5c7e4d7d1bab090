// Stand-in for NGUI's UIButton (NGUI is not available here): runs its onClick handlers when tapped and enabled,
// and tints its widget to disabledColor while disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = Color.gray;

    bool mIsEnabled = true;
    Color? mDefaultColor;

    // As NGUI: the collider's state when there is one (a disabled button's collider takes no touch);
    // a button without a collider keeps a plain flag.
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col != null ? col.enabled : mIsEnabled;
        }
        set
        {
            mIsEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            // As NGUI: the widget on the button (its tween target) takes the disabled colour, and its own back.
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                if (mDefaultColor == null)
                {
                    mDefaultColor = widget.color;
                }
                widget.color = value ? mDefaultColor.Value : disabledColor;
            }
        }
    }

    // NGUI's "OnClick" message (UICamera sends it to the tapped object).
    public void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
