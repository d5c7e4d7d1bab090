/*
 * Offers to continue a lost stage by watching a video ad. Opening sets the next step to stage end
 * and enables the button only when a video is ready. A completed video switches the next step to
 * user input and clears most rows of the board, and closing hands the chosen step to StepManager.
 */
using UnityEngine;


public class Popup_Continue : BasePopup
{
    public UIButton _btnContinue;
    public UILabel _uiLabelAdsState;

    protected string _next = string.Empty;

    public string _nextContinueStepName = StepManager.eStepName.StepUserInput.ToString();
    public string _nextStepName = StepManager.eStepName.StepStageEnd.ToString();

    protected override void OnDestroy()
    {
        ObserverFocus.On(true, this);

        base.OnDestroy();
    }

    public override void OnWindow()
    {
        base.OnWindow();

        AdsMgr.Inst.ShowBannerAds();

        // This is the default outcome, and only a completed video changes it, so a cancel or a
        // failed video ends the stage.
        _next = _nextStepName;

        bool isReadyVedioAds = AdsMgr.Inst.IsReadyVedioAds();

        _btnContinue.isEnabled = isReadyVedioAds;
        _uiLabelAdsState.text = SlXmlMgr.Instance.GetUIText(isReadyVedioAds ? 1001010 : 1102007);
    }

    public override void OnClose()
    {
        AdsMgr.Inst.HideBannerAds();
        BaseInstance<StepManager>.Instance.OnNextStep(_next);
        base.OnClose();
        Destroy(gameObject);
    }

    public void OnContinue()
    {
        // This is paired with ObserverFocus.On(true) in AdsComplete and in OnDestroy.
        ObserverFocus.On(false, this);
        if (AdsMgr.Inst.IsReadyVedioAds())
        {
            AdsMgr.Inst.ShowVideo(AdsComplete);
        }
    }
    public void OnCancel()
    {
        OnClose();
    }
    public void AdsComplete(bool complete)
    {
        ObserverFocus.On(true, this);
        if (complete)
        {
            // 이어하기에 성공
            _next = _nextContinueStepName;
            MonoSingleton<GameInfo>.Instance.ContinueCount = 1;

            int yCount = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("YCount", Static._data);
            int xCount = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("XCount", Static._data);

            // Clears every row from yCount-1 down to 3 and keeps rows 0 to 2. With yCount 10 and
            // xCount 6, that is rows 9 to 3, or 42 bricks.
            for (int i = yCount - 1; i > 2; --i)
            {
                for (int j = 0; j < xCount; ++j)
                {
                    SelectBlickDestroy.Select(new Point[] { new Point(j, i) }, -1.0f, "brick", (int)BlockEffect.eEffect.smoke);
                }
            }
            OnClose();
        }
        else
        {
            MsgBox msgBox = MsgBox.Create(1102006, BaseInstance<TopUI>.Instance.transform);
            msgBox.OnOK = OnClose;
            msgBox.OnCancel = OnClose;
        }
        // Saves on both outcomes; on success this runs after the step change made in OnClose.
        BaseInstance<PlaySaveLoad>.Instance.Save();
    }
}
