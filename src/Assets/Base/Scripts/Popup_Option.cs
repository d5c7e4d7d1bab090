/*
 * A lobby options popup for sound, music, low graphics, Google services, copying the Google ID to
 * the clipboard and choosing a language. Each toggle flips a GamePrefManager flag, saves it,
 * applies it where needed and redraws its scroll bar. A language change goes through a confirm box
 * and then reloads the play scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Popup_Option : BasePopup
{
    protected int _selectLang;

    public UIScrollBar _uiScrollBarEffectSound;
    public UIScrollBar _uiScrollBarBgm;
    public UIScrollBar _uiScrollBarEffect;

    public UILabel _uiLabelId;

    public override void OnWindow()
    {
        base.OnWindow();

        // Create is called before the flags below are read from the singleton.
        GamePrefManager.Create();

        _uiScrollBarEffectSound.value = Singleton<GamePrefManager>.Instance.OnOffEffectSound ? 0.0f : 1.0f;
        _uiScrollBarBgm.value = Singleton<GamePrefManager>.Instance.OnOffBGM ? 0.0f : 1.0f;
        // Like the other bars, this one shows 0 when the flag is on and 1 when it is off.
        _uiScrollBarEffect.value = Singleton<GamePrefManager>.Instance.OnLowOption ? 0.0f : 1.0f;

        _uiLabelId.text = MonoSingleton<MCGoogle>.Instance.GoogleID();
    }

    public override void OnClose()
    {
        base.OnClose();
        Destroy(gameObject);
    }

    #region IF

    public void OnOffEffectSound()
    {
        Singleton<GamePrefManager>.Instance.OnOffEffectSound = !Singleton<GamePrefManager>.Instance.OnOffEffectSound;
        Singleton<GamePrefManager>.Instance.SavePlayerPref();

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

    public void OnOffEffect()
    {
        Singleton<GamePrefManager>.Instance.OnLowOption = !Singleton<GamePrefManager>.Instance.OnLowOption;
        Singleton<GamePrefManager>.Instance.SavePlayerPref();
        // Copies the flag into GameInfo so gameplay reads the same setting.
        MonoSingleton<GameInfo>.Instance.isLowOption = Singleton<GamePrefManager>.Instance.OnLowOption;

        _uiScrollBarEffect.value = Singleton<GamePrefManager>.Instance.OnLowOption ? 0.0f : 1.0f;
    }

    public void GoogleAchieve()
    {
        MonoSingleton<MCGoogle>.Instance.ShowAchievements();
    }

    public void GoogleRank()
    {
        MonoSingleton<MCGoogle>.Instance.ShowLeaderboards();
    }

    public void Assessment()
    {
        // Opens the app's store page.
        Application.OpenURL("market://details?id=com.caldara.minebreaker");
    }

    public void Fanpage()
    {
    }

    public void SetClipBoard()
    {
        UniClipboard.SetText(MonoSingleton<MCGoogle>.Instance.GoogleID());
    }

    public void SelectLanguage(int index)
    {
        // The index is only kept until OK is pressed; Cancel leaves the language as it is.
        _selectLang = index;
        MsgBox msgBox = MsgBox.Create(1001037);
        msgBox.OnOK = ChangeLanguage;
    }
    #endregion

    protected void ChangeLanguage()
    {
        // Drops any pending pause callback before the scene is reloaded.
        MonoSingleton<WindowManager>.Instance.callbackPause = null;
        SlXmlMgr.Instance.ChangeLanuage(_selectLang);
        // Storing the choice makes it persist across launches, and the scene reload then rebuilds
        // the UI in the new language.
        PlayerPrefs.SetInt(Static._language, _selectLang);
        SceneManager.LoadScene("PlayScenes");
    }
}
