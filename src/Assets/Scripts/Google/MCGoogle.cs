/*
 * Wraps Google Play Games for sign-in, leaderboards, achievements and one-on-one real-time
 * matches, reached as a MonoSingleton through Create. SendAchievement walks the GoogleAchieve
 * table and reports full progress for each achievement whose target the player's best score or
 * best level has reached. StartQuickGame attaches OnMultiGameMsg to the listener and then creates
 * the match. Each message is decoded from UTF-8 JSON into a MultiGameMsg and updates GameInfo's
 * multiplayer fields. LeaveRoom puts GameInfo back to single play, and "multi exit" calls it
 * before resetting the stage.
 */
using System.Text;
using UnityEngine;
using GooglePlayGames;

// 구글 플레이 게임 : 로그인, 리더보드, 업적, 실시간 멀티
public class MCGoogle : MonoSingleton<MCGoogle>
{
    public delegate void CallBackSignIn(bool success, string msg);

    // 빠른 대전 : 상대 1명
    protected const uint _minOpponents = 1;
    protected const uint _maxOpponents = 1;
    protected const uint _gameVariant = 0;

    // 로그인 전에 쓰는 아이디
    public string fakeGoogleID = string.Empty;

    protected emGoogleRtmpListener _rtmpListener = new emGoogleRtmpListener();

    // 상대의 진행중 점수 ("user exit room" 에 실려옴)
    protected long _otherUserLiveScore;

    public bool Authenticated
    {
        // The platform is asked on every read, so GoogleID switches from fakeGoogleID to the real
        // id as soon as sign-in succeeds.
        get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    }

    public static MCGoogle Create()
    {
        return MonoSingleton<MCGoogle>.Instance;
    }

    public void SignIn(CallBackSignIn callback)
    {
        // callback must not be null, because it is invoked whenever authentication answers,
        // whether it succeeded or failed.
        PlayGamesPlatform.Instance.Authenticate((success, msg) => callback(success, msg));
    }

    public string GoogleID()
    {
        return Authenticated ? PlayGamesPlatform.Instance.GetUserId() : fakeGoogleID;
    }

    #region Leaderboard, Achievement

    public XmlBaseDoc GetLeaderBoardXml()
    {
        return Singleton<XmlManager>.Instance.GetXml("GoogleLeaderboard");
    }

    public void LeaderBoard(string leaderboardId, long score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, success => RenviliaLog.Log("LeaderBoard " + leaderboardId + " " + score + " " + success));
    }

    // GoogleAchieve.xml : ID = 업적 아이디, Type = BestLevel 또는 BestScore, Data = 목표값
    public void SendAchievement()
    {
        XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml("GoogleAchieve");
        if (xml == null)
            return;

        GameInfo info = MonoSingleton<GameInfo>.Instance;
        foreach (string id in xml.GetIDString())
        {
            // Any Type other than "BestScore" is compared against BestLevel.
            long value = xml.GetString(id, "Type") == "BestScore" ? info.BestScore : info.BestLevel;
            // The target comes from the Data column and counts as reached when target <= best. For
            // example, Data 30 with BestLevel 30 reports, while Data 5000 with BestScore 4999 does
            // not. Reached achievements are reported again on every call.
            if (xml.Getlong(id, Static._data) <= value)
            {
                PlayGamesPlatform.Instance.ReportProgress(id, 100.0, success => RenviliaLog.Log("Achievement " + id + " " + success));
            }
        }
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderboards()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    #endregion

    #region Multi

    public void StartQuickGame()
    {
        _rtmpListener.Init();
        // The handler is attached before CreateQuickGame, so messages from the room created next
        // reach OnMultiGameMsg.
        _rtmpListener.OnListener = new Static.functionParam1(OnMultiGameMsg);
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(_minOpponents, _maxOpponents, _gameVariant, _rtmpListener);
    }

    public void ShowWaitingRoomUI()
    {
        PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
    }

    public void SendMessageAll(byte[] data)
    {
        // The first argument asks for reliable delivery to every participant.
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);
    }

    public void LeaveRoom()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();

        MonoSingleton<GameInfo>.Instance.GamePlayType = eGamePlayType.Single;
        MonoSingleton<GameInfo>.Instance.IsMultiPlaying = false;
    }

    // emGoogleRtmpListener 가 넘겨준 MultiGameMsg 처리
    protected void OnMultiGameMsg(object o)
    {
        // The payload must be the message's UTF-8 JSON bytes; any other object type fails the
        // cast.
        MultiGameMsg msg = JsonUtility.FromJson<MultiGameMsg>(Encoding.UTF8.GetString((byte[])o));
        GameInfo info = MonoSingleton<GameInfo>.Instance;
        RenviliaLog.Log("MultiGameMsg : " + msg._msgName + " " + msg._strJson);

        switch (msg._msgName)
        {
            case "game prepare":
                info.GamePlayType = eGamePlayType.MultiScore;
                info.MultiUserCount = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Count;
                info.MultiReadyCount = 0;
                // -1 marks the opponent's final score as not yet received. "game end" replaces it,
                // and "user exit room" only fills in the live score while it is still negative.
                info.OtherUserPlayScore = -1;
                _otherUserLiveScore = 0;

                Popup_Lobby lobby = FindObjectOfType<Popup_Lobby>();
                if (lobby != null)
                    lobby.OnClose();
                BaseInstance<GameStart>.Instance.OnEnter();
                break;

            case "ready":
                info.MultiReadyCount++;
                break;

            case "game end":
                // The final score travels as decimal text in _strJson; text that is not a number
                // makes long.Parse throw.
                info.OtherUserPlayScore = long.Parse(msg._strJson);
                break;

            case "user exit room":
                // 점수가 있으면 상대의 진행중 점수, 없으면 상대가 나감 : 마지막 점수로 끝낸다
                if (!string.IsNullOrEmpty(msg._strJson))
                    _otherUserLiveScore = long.Parse(msg._strJson);
                else if (info.OtherUserPlayScore < 0)
                    info.OtherUserPlayScore = _otherUserLiveScore;
                break;

            case "multi exit":
                // 방을 나가고, 게임에 들어갔으면 로비로
                LeaveRoom();
                StepManager steps = BaseInstance<StepManager>.Instance;
                // At the start step no game was entered, so leaving the room is all that happens.
                if (steps != null && steps.GetCurrStep() != steps._startStep)
                    BaseInstance<StageManager>.Instance.Reset();
                break;
        }
    }

    #endregion
}
