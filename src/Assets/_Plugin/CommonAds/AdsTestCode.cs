/*
 * Button handlers for an ad test scene. PressInit sets up top banners and video ads and must come
 * before the video button. OnReward adds a gem only for a completed video, and the check buttons
 * print each readiness flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdsTestCode : MonoBehaviour
{
    [SerializeField] private Text m_text;
    [SerializeField] private Text m_textCheckVedio;
    [SerializeField] private Text m_textCheckPop;

    int nGem = 0;

    void Awake()
    {
    }

    public void PressInit()
    {
        AdsMgr.Inst.InitBanners(eAdPos.Top);
        AdsMgr.Inst.InitVedioAds();
    }

    public void PressShowBannerAds()
    {
        AdsMgr.Inst.ShowBannerAds();
    }

    public void PressHideBannerAds()
    {
        AdsMgr.Inst.HideBannerAds();
    }

    public void PressShowVedioAds()
    {
        AdsMgr.Inst.ShowVideo(OnReward);
    }

    void OnReward(bool isComplete)
    {
        // A skipped or failed video passes false and leaves the gem count unchanged.
        if (isComplete)
        {
            nGem += 1;
            m_text.text = "Gem  : " + nGem.ToString();
        }
    }

    public void PressShowPopupAds()
    {
    }

    public void PressCheckReadyVedio()
    {
        m_textCheckVedio.text = "VedioAds Check : " + AdsMgr.Inst.IsReadyVedioAds().ToString();
    }

    public void PressCheckReadyPoupAds()
    {
        m_textCheckPop.text = "PopupAds Check : " + AdsMgr.Inst.IsReadyPopupAds().ToString();
    }
}
