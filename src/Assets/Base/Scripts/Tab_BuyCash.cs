/*
 * A shop tab that activates itself when opened and resets its UIPanel through Help.ResetPanel.
 */
using UnityEngine;

public class Tab_BuyCash : TabWindow
{
    public override void OnWindow()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        UIPanel uiPanel = GetComponent<UIPanel>();
        Help.ResetPanel(uiPanel, null);
    }
}
