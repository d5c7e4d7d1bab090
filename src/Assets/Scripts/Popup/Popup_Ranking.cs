/*
 * Opening this popup starts the HighScore download on the same object.
 */
using UnityEngine;

public class Popup_Ranking : BasePopup
{
    public override void OnWindow()
    {
        base.OnWindow();
        GetComponent<HighScore>().DownloadHighScores();
    }
}
