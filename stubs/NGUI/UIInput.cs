// Stand-in for NGUI's UIInput (NGUI is not available here): the typed text, shown on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    string mValue = string.Empty;
    string mDefaultText;

    // As NGUI, the label's starting text is the hint shown while the field is empty.
    public string defaultText
    {
        get
        {
            KeepHint();
            return mDefaultText;
        }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            KeepHint();
            mValue = value ?? string.Empty;
            UpdateLabel();
        }
    }

    void Awake()
    {
        KeepHint();
    }

    void KeepHint()
    {
        if (mDefaultText == null && label != null)
        {
            mDefaultText = label.text;
        }
    }

    void UpdateLabel()
    {
        if (label != null)
        {
            label.text = mValue.Length == 0 ? mDefaultText : mValue;
        }
    }
}
