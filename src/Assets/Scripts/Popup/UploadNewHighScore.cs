/*
 * Submits a score to the web ranking service from a temporary GameObject, which destroys itself
 * after the request ends, whatever the outcome. Nothing is sent while GameInfo.IsSave is false.
 */
using UnityEngine;
using System.Collections;

public class UploadNewHighScore : MonoBehaviour
{
    public void Send(string userName, long score, int nationIndex)
    {
        StartCoroutine(SendNewHighScore(userName, score, nationIndex));
    }

    IEnumerator SendNewHighScore(string userName, long score, int nationIndex)
    {
        // The name gets the same Google ID prefix that HighScore uses to look up the player's own
        // entry.
        userName = MonoSingleton<MCGoogle>.Instance.GoogleID() + "_" + userName;
        // The nationIndex argument is replaced by the saved nation, so the caller's value is not
        // used.
        nationIndex = MonoSingleton<GameInfo>.Instance.gameData._nation;

        XmlBaseDoc baseDoc = Singleton<XmlManager>.Instance.GetXml("StringData");
        string privateCode = baseDoc.GetString("RankPrivateCode", Static._data);
        string webUrl = baseDoc.GetString("RankWebUrl", Static._data);

        // The path becomes base + code + "/add/" + escaped "id_Nick" + "/1200/3".
        string url = webUrl + privateCode + "/add/" + WWW.EscapeURL(userName) + "/" + score + "/" + nationIndex;
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            RenviliaLog.Log("New Score Update Success");
        }
        else
        {
            RenviliaLog.Log("New Score Update Fail : " + www.error);
            RenviliaLog.Log(webUrl);
        }

        Destroy( gameObject );
    }

    public static void SendNewScore(string userName, long score, int nationIndex)
    {
        if (!MonoSingleton<GameInfo>.Instance.IsSave)
            return;

        GameObject go = new GameObject();
        UploadNewHighScore upload = go.AddComponent<UploadNewHighScore>();
        upload.Send(userName, score, nationIndex);
    }
}
