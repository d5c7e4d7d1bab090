/*
 * Nickname and nation popup: it names the nation icons, restores saved values after a short delay,
 * and, given a valid nickname, saves both into GameInfo and advances the current intro step.
 */
using UnityEngine;

public class IntroAccountUI : BasePopup
{
    protected int _nation = 0;

    public UIInput _uiInputNick;

    public UISprite[] _uiSpriteNations = new UISprite[0];
    public string _strSpriteNationBaseName = "ui_icon_nation_";

    void Start()
    {
        for (int i = 0; i < _uiSpriteNations.Length; i++)
        {
            // Icon order must match eNation, because each index's sprite uses the lowercased enum
            // name; an entry named KR gives "ui_icon_nation_kr".
            _uiSpriteNations[i].spriteName = _strSpriteNationBaseName + ((eNation)i).ToString().ToLower();
        }

        Invoke("SetData", 0.5f);
    }

    public override void OnWindow()
    {
    }

    public void SelectNation(UIData uiData)
    {
        _nation = uiData._num_data;
    }

    public void CreateAccount()
    {
        if (string.IsNullOrEmpty(_uiInputNick.value))
        {
            MsgBox.Create(1001030);
            return;
        }

        if (!ValidateNick())
        {
            MsgBox.Create(1001036);
            return;
        }

        MonoSingleton<GameInfo>.Instance.gameData._nick = _uiInputNick.value;
        MonoSingleton<GameInfo>.Instance.gameData._nation = _nation;
        MonoSingleton<GameInfo>.Instance.Save();

        BaseInstance<StepManager>.Instance.GetCurrStep().Next();
    }

    public void SetData()
    {
        _uiInputNick.value = MonoSingleton<GameInfo>.Instance.gameData._nick;
        // The saved nation indexes the icon array directly, and that icon's parent toggle is
        // switched on.
        _uiSpriteNations[MonoSingleton<GameInfo>.Instance.gameData._nation].GetComponentInParent<UIToggle>().value = true;
    }

    /// <summary>
    /// Accepts only ASCII letters, digits and Hangul syllables (U+AC00 to U+D7AF), so "Ab가1" passes
    /// and "a_b" fails. An empty nick passes here, which is why CreateAccount checks for that
    /// first.
    /// </summary>
    public bool ValidateNick()
    {
        string nick = _uiInputNick.value;

        for (int i = 0; i < nick.Length; i++)
        {
            char c = nick[i];

            if ('A' <= c && c <= 'Z')
                continue;

            if ('a' <= c && c <= 'z')
                continue;

            if ('0' <= c && c <= '9')
                continue;

            if (0xAC00 <= c && c <= 0xD7AF)
                continue;

            return false;
        }

        return true;
    }
}
