/*
 * Policy consent popup. OK is enabled only when every toggle is checked, and with no toggles it is
 * enabled at once. Confirming stores the "policy" pref, advances the step and removes the popup;
 * closing quits.
 */
using UnityEngine;

public class IntroPolicyUI : BasePopup
{
    public UIButton _btnOK;
    public UIToggle[] _toggles = new UIToggle[0];

    public override void OnClose()
    {
        Application.Quit();
    }

    public void OnOK()
    {
        PlayerPrefs.SetString("policy", true.ToString());

        Step step = BaseInstance<StepManager>.Instance.GetCurrStep();
        step.Next();

        Destroy(gameObject);
    }

    public void OnChangeToggles()
    {
        int count = 0;
        foreach (UIToggle t in _toggles)
        {
            if (t.value)
                count++;
        }
        _btnOK.isEnabled = (count == _toggles.Length);
    }
}
