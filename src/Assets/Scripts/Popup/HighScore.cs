/*
 * Fetches the leaderboard and the player's own entry from a web ranking service, whose base URL
 * and code come from the StringData XML. DownloadHighScores starts the list request. Once that
 * finishes, whether it succeeded or not, the player's entry is requested. Replies are
 * pipe-separated fields. The list rebuilds the grid of rank slots cloned from a template, and the
 * player's entry fills the separate _myRank slot.
 */
using UnityEngine;
using System.Collections;

public class HighScore : BaseInstance<HighScore>
{
    public highscore[] _highScoresList;

    public UiRankSlot _myRank;

    public UiRankSlot _orgObj;
    public UIGrid _uiGrid;

    public void DownloadHighScores()
    {
        StartCoroutine("DownloadHighScoresFromDatabase");
    }

    IEnumerator DownloadHighScoresFromDatabase()
    {
        XmlBaseDoc baseDoc = Singleton<XmlManager>.Instance.GetXml("StringData");
        string privateCode = baseDoc.GetString("RankPrivateCode", Static._data);
        string webUrl = baseDoc.GetString("RankWebUrl", Static._data);

        WWW www = new WWW(webUrl + privateCode + "/pipe/");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            FormatHighScores(www.text);
        }
        else
        {
            RenviliaLog.Log("User score download Fail : " + www.error);
            RenviliaLog.Log(webUrl);
        }

        // Runs after the list attempt either way, so the personal row is filled even when the list
        // fails.
        StartCoroutine("DownloadMyScore");
    }

    IEnumerator DownloadMyScore()
    {
        XmlBaseDoc baseDoc = Singleton<XmlManager>.Instance.GetXml("StringData");
        string privateCode = baseDoc.GetString("RankPrivateCode", Static._data);
        string webUrl = baseDoc.GetString("RankWebUrl", Static._data);
        // Entries are keyed by Google ID, an underscore and the nickname, which is the same form
        // UploadNewHighScore sends.
        string userName = MonoSingleton<MCGoogle>.Instance.GoogleID() + "_" + MonoSingleton<GameInfo>.Instance.gameData._nick;

        string strURL = webUrl + privateCode + "/pipe-get/" + WWW.EscapeURL(userName);
        WWW www = new WWW(strURL);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            MyScore(www.text);
        }
        else
        {
            RenviliaLog.Log("My score download Fail : " + www.error);
            RenviliaLog.Log(webUrl);
        }
    }

    void FormatHighScores(string textStream)
    {
        // Each child is detached before Destroy because Destroy is deferred. Without detaching,
        // childCount would never drop and the loop would not end.
        while (0 < _uiGrid.transform.childCount)
        {
            Transform t = _uiGrid.transform.GetChild(0);
            t.parent = null;
            Destroy(t.gameObject);
        }

        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        _highScoresList = new highscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            // The line "id_Nick|1200|3|a|b|4" gives name "Nick", score 1200, nation 3 and
            // displayed rank 5, since field 5 is a zero-based position.
            string[] entryInfo = entries[i].Split(new char[] { '|' });

            string[] nameParts = entryInfo[0].Split(new char[] { '_' });

            // Takes the segment after the first underscore. For "id_Ni_ck" only "Ni" is kept.
            string username = nameParts[1];
            long score = long.Parse(entryInfo[1]);
            int sprite = int.Parse(entryInfo[2]);

            _highScoresList[i] = new highscore(username, score, sprite);

            // Slots are created for indices 0 through 300, so at most 301 rows appear. Later
            // entries are parsed but not shown.
            if (i <= 300)
            {
                UiRankSlot uiRankSlot = CreatePopupObject();
                // Only the text before the first comma is displayed.
                uiRankSlot._uiLabelNick.text = _highScoresList[i]._username.Split(new char[] { ',' })[0] + "";
                uiRankSlot._uiLabelScore.text = _highScoresList[i]._score.ToString("N0");
                uiRankSlot.Rank = int.Parse(entryInfo[5]) + 1;
                uiRankSlot.Nation = _highScoresList[i]._sprite;
            }
        }
        _uiGrid.Reposition();
    }

    void MyScore( string strMyInfo )
    {
        RenviliaLog.Log("MyScore : " + strMyInfo);
        string[] entryInfo = strMyInfo.Split(new char[] { '|' });

        _myRank._uiLabelNick.text = MonoSingleton<GameInfo>.Instance.gameData._nick;
        _myRank.Nation = MonoSingleton<GameInfo>.Instance.gameData._nation;

        long curScore = MonoSingleton<GameInfo>.Instance.BestScore;
        _myRank._uiLabelScore.text = curScore.ToString("N0");

        // A best score of 0 shows UNRANK without reading the reply.
        if (curScore == 0)
        {
            _myRank._uiLabelRank.text = "UNRANK";
            return;
        }

        // The rank needs at least six fields. An empty rank field leaves the label unchanged.
        if (5 < entryInfo.Length)
        {
            string rankStr = entryInfo[5];
            if (!string.IsNullOrEmpty(rankStr))
            {
                int currRank = int.Parse(rankStr) + 1;
                _myRank.Rank = currRank;
            }
        }
        else
        {
            _myRank._uiLabelRank.text = "UNRANK";
        }
    }

    protected UiRankSlot CreatePopupObject()
    {
        // Copies the template slot, activates the copy and attaches it to the grid.
        GameObject uiObj = GameObject.Instantiate(_orgObj.gameObject);
        uiObj.SetActive(true);
        Help.SetParent(uiObj.transform, _uiGrid.transform, Help.eSetAttachType.INIT);

        return uiObj.GetComponent<UiRankSlot>();
    }
}

public struct highscore
{
    public string _username;
    public long _score;
    public int _sprite;

    public highscore(string username, long score, int sprite)
    {
        _username = username;
        _score = score;
        _sprite = sprite;
    }
}
