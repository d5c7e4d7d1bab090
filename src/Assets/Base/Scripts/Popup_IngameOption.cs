/*
 * An in-game options popup that pauses game time while it is open and toggles effect sound and
 * music. Opening pauses TimeScaling with this popup as the key and shows a banner, and closing or
 * destroying the popup resumes it. Giving up closes the popup before resetting the stage.
 */
using UnityEngine;

public class Popup_IngameOption : BasePopup
{
    public UIScrollBar _uiScrollBarEffectSound;
    public UIScrollBar _uiScrollBarBgm;

    protected float _timeScale = 1.0f;

    protected override void OnDestroy()
    {
        // Time is resumed here too, so it is not left paused if the popup is destroyed without
        // OnClose.
        TimeScaling.Play(this);
        base.OnDestroy();
    }

    public override void OnWindow()
    {
        base.OnWindow();

        TimeScaling.Pause(this);
        AdsMgr.Inst.ShowBannerAds();

        GamePrefManager.Create();

        // The scroll bars read inverted: on shows 0 and off shows 1.
        _uiScrollBarEffectSound.value = Singleton<GamePrefManager>.Instance.OnOffEffectSound ? 0.0f : 1.0f;
        _uiScrollBarBgm.value = Singleton<GamePrefManager>.Instance.OnOffBGM ? 0.0f : 1.0f;
    }

    public override void OnClose()
    {
        AdsMgr.Inst.HideBannerAds();
        TimeScaling.Play(this);
        base.OnClose();
        Destroy(gameObject);
    }

    #region IF

    public void OnOffEffectSound()
    {
        Singleton<GamePrefManager>.Instance.OnOffEffectSound = !Singleton<GamePrefManager>.Instance.OnOffEffectSound;
        Singleton<GamePrefManager>.Instance.SavePlayerPref();

        // The sound volume follows the stored flag at once: 1 when on and 0 when off.
        NGUITools.soundVolume = Singleton<GamePrefManager>.Instance.OnOffEffectSound ? 1.0f : 0.0f;

        _uiScrollBarEffectSound.value = Singleton<GamePrefManager>.Instance.OnOffEffectSound ? 0.0f : 1.0f;
    }

    public void OnOffBGM()
    {
        Singleton<GamePrefManager>.Instance.OnOffBGM = !Singleton<GamePrefManager>.Instance.OnOffBGM;
        Singleton<GamePrefManager>.Instance.SavePlayerPref();

        _uiScrollBarBgm.value = Singleton<GamePrefManager>.Instance.OnOffBGM ? 0.0f : 1.0f;

        BGMMain bgmMain = BaseInstance<BGMMain>.Instance;
        if (bgmMain != null)
        {
            bgmMain.Play(Singleton<GamePrefManager>.Instance.OnOffBGM);
        }
    }

    public void ShowGiveUp()
    {
        GiveUp();
    }

    #endregion

    protected void GiveUp()
    {
        // The popup closes first, so time resumes before the stage reset.
        OnClose();

        BaseInstance<StageManager>.Instance.Reset();
    }

}
