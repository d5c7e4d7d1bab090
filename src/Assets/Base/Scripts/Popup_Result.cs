/*
 * An end-of-game result popup that offers a reward for watching a video ad, on a cooldown.
 * OnWindow reports the multiplayer result, clears single-player save data, loads the result table
 * and resets the timers. Update then enables the ad button only when the cooldown stored in
 * GameInfo has passed and a video is ready. A rewarded video grants an item and starts the next
 * cooldown, and closing resets the stage.
 */
using UnityEngine;

public class Popup_Result : BasePopup
{
    protected XmlBaseDoc _xml;

    public UIButton _btnContinue;
    public UILabel _uiLabelFreeTime;
    public UILabel _uiLabelNoRemainAds;

    public string _nextStepName = StepManager.eStepName.StepUserInput.ToString();

    public BaseMonoObject[] _resetObjects = new BaseMonoObject[0];

    protected override void Update()
    {
        // The cooldown end is stored as UTC ticks, so it compares directly with
        // DateTime.UtcNow.Ticks; a value at or before now means ready.
        long nextAdsTicks = MonoSingleton<GameInfo>.Instance.FreeAdsTimes[(int)GameInfo.eFreeAds.endpoint];
        System.DateTime nowUtc = System.DateTime.UtcNow;
        bool isReady = nextAdsTicks <= nowUtc.Ticks;

        bool isReadyVedioAds = AdsMgr.Inst.IsReadyVedioAds();

        _btnContinue.isEnabled = isReady && isReadyVedioAds;

        // With a video ready, the cooldown label shows either the ready text or the remaining
        // time; without one, only the no-ads label shows.
        if (isReadyVedioAds)
        {
            // The enabled flags are only written when they change.
            if (!_uiLabelFreeTime.enabled)
            {
                _uiLabelFreeTime.enabled = true;
            }
            if (_uiLabelNoRemainAds.enabled)
            {
                _uiLabelNoRemainAds.enabled = false;
            }

            _uiLabelFreeTime.text = isReady ? SlXmlMgr.Instance.GetUIText(1102002) : string.Format(SlXmlMgr.Instance.GetUIText(1002008), SetTimer.GetRemainTimeString(nowUtc, nextAdsTicks));
        }
        else
        {
            if (_uiLabelFreeTime.enabled)
            {
                _uiLabelFreeTime.enabled = false;
            }

            if (!_uiLabelNoRemainAds.enabled)
            {
                _uiLabelNoRemainAds.enabled = true;
            }
        }
    }

    protected override void OnDestroy()
    {
        ObserverFocus.On(true, this);

        base.OnDestroy();
    }

    public override void OnWindow()
    {
        base.OnWindow();

        if (MonoSingleton<GameInfo>.Instance.IsMulti)
        {
            // Compares the player's score with the opponent's: higher, lower or equal picks the
            // win, lose or draw message, and the first two messages format both scores.
            if (MonoSingleton<GameInfo>.Instance.PlayScore > MonoSingleton<GameInfo>.Instance.OtherUserPlayScore)
            {
                string str = SlXmlMgr.Instance.GetUIText(1002013);
                MsgBox.Create(string.Format(str, MonoSingleton<GameInfo>.Instance.PlayScore, MonoSingleton<GameInfo>.Instance.OtherUserPlayScore));
            }
            else if (MonoSingleton<GameInfo>.Instance.PlayScore < MonoSingleton<GameInfo>.Instance.OtherUserPlayScore)
            {
                string str = SlXmlMgr.Instance.GetUIText(1002014);
                MsgBox.Create(string.Format(str, MonoSingleton<GameInfo>.Instance.PlayScore, MonoSingleton<GameInfo>.Instance.OtherUserPlayScore));
            }
            else
            {
                MsgBox.Create(1002015);
            }
        }

        AdsMgr.Inst.ShowBannerAds();

        if (!MonoSingleton<GameInfo>.Instance.IsMulti)
        {
            // 멀티에선 상대 점수 알려면 기존세이브로드 정보를 보존해줘야함
            BaseInstance<PlaySaveLoad>.Instance.Clear();
        }
        _xml = new XmlBaseDoc();
        // AdsComplete reads its reward and message ids from this table, so it must be loaded
        // before any video is shown.
        _xml.LoadXml("Datas/Xml/Script/xml_result", true);

        // Update recomputes this every frame and adds the cooldown check.
        _btnContinue.isEnabled = isEnableAds();

        // time reset
        foreach (BaseMonoObject obj in _resetObjects)
        {
            obj.Reset();
        }

    }

    public override void OnClose()
    {
        if (MonoSingleton<GameInfo>.Instance.IsMulti)
        {
            MonoSingleton<MCGoogle>.Instance.LeaveRoom();
        }
        AdsMgr.Inst.HideBannerAds();
        // The stage is reset on every close, whether or not a reward was given.
        FailOK();
        base.OnClose();
        Destroy(gameObject);
    }

    #region IF

    public void ShowAds()
    {
        ObserverFocus.On(false, this);
        AdsMgr.Inst.ShowVideo(AdsComplete);
    }

    protected bool isEnableAds()
    {
        return AdsMgr.Inst.IsReadyVedioAds();
    }

    public void FailOK()
    {
        BaseInstance<StageManager>.Instance.Reset();
        if (BaseInstance<ShowUnityAds>.Instance != null)
        {
            BaseInstance<ShowUnityAds>.Instance.OnClose();
        }
    }

    virtual protected void AdsComplete(bool isComplete)
    {
        ObserverFocus.On(true, this);
        // This is a key name in the result table; success swaps it, and the text id is then read
        // under that key.
        string msgID = "failmsgid";

        if (isComplete)
        {
            //성공
            string itemIndex = _xml.GetString("rewarditemindex", Static._data);
            int itemCount = _xml.GetInt("rewarditemcount", Static._data);

            // Adds the reward to the current count.
            MonoSingleton<ItemManager>.Instance.SetItem(itemIndex, MonoSingleton<ItemManager>.Instance.ItemCount(itemIndex) + itemCount);

            // With nexttime 600, the next free ad is ten minutes from now, and Update shows the
            // countdown until then.
            MonoSingleton<GameInfo>.Instance.FreeAdsTimes[(int)GameInfo.eFreeAds.endpoint] = System.DateTime.UtcNow.AddSeconds(_xml.Getlong("nexttime", Static._data)).Ticks;

            MonoSingleton<GameInfo>.Instance.Save();
            msgID = "successmsgid";
        }

        MsgBox msgBox = MsgBox.Create(SlXmlMgr.Instance.GetUIText(_xml.GetInt(msgID, Static._data)), BaseInstance<TopUI>.Instance.transform);
        msgBox.OnOK = OnClose;
        msgBox.OnCancel = OnClose;
    }
    #endregion
}
