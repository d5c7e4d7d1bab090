/*
 * Posts a JSON body to the game server and hands the reply text to a callback. On a network error
 * SendWeb asks through a message box whether to resend; ReSendWeb and CancelSendWeb are that box's
 * buttons and only set flags the loop checks every 3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SlWebNet : MonoBehaviour
{
    public static bool isOnline { get { return m_isOnline; } }
    static bool m_isOnline = true;

    /// <summary>
    /// Per-component flags, read by every SendWeb coroutine running on the same instance.
    /// </summary>
    bool isResend = false;
    bool isResendCancel = false;
    public void ReSendWeb()
    {
        isResend = true;
    }

    public void CancelSendWeb()
    {
        isResendCancel = true;
        Indicator.Close();
    }


    public IEnumerator SendWeb(string category, string packetType, string postData, RecvData dataFunc)
    {
        byte[] byteArray = Encoding.UTF8.GetBytes(postData);

        // Only category is lowercased: "custom/UserData" with "MyUserInfo" gives ServerUrl +
        // "custom/userdata/MyUserInfo.json".
        string fullUrl = NetConfig.ServerUrl + category.ToLower() + "/" + packetType + ".json";

        RenviliaLog.Log(packetType);
        RenviliaLog.Log(postData);
        RenviliaLog.Log(fullUrl);

        RenviliaLog.Log("send : " + packetType + " " + postData);
        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "application/json;charset=UTF-8");
        postHeader.Add("Content-Length", byteArray.Length.ToString());
        postHeader.Add("Method", "POST");
        WWW webRequest = new WWW(fullUrl, byteArray, postHeader);
        yield return webRequest;

        // Cleared after the first response, so a cancel pressed for an earlier request does not
        // end this request's retry loop at once.
        isResendCancel = false;

        while (string.IsNullOrEmpty(webRequest.error) == false && m_isOnline == true)
        {
            // A body containing the text CurClientVer ends retrying and clears the static online
            // flag, which also stops every later SendWeb, on any subclass, from retrying.
            if (postData.Contains("CurClientVer"))
            {
                m_isOnline = false;
                break;
            }

            MsgBox msgBox = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1210214));
            msgBox.OnOK = ReSendWeb;
            msgBox.OnCancel = CancelSendWeb;
            isResend = false;
            while (isResend == false && isResendCancel == false)
            {
                yield return new WaitForSeconds(3);
            }

            if (isResendCancel == true)
            {
                Indicator.Close();
                break;
            }

            webRequest.Dispose();
            webRequest = new WWW(fullUrl, byteArray, postHeader);
            yield return webRequest;
            
        }
        
        // Reached still holding an error after a cancel or the offline break, and then the
        // callback is skipped; exceptions thrown by the callback are logged, so Dispose below
        // still runs.
        if (dataFunc != null && string.IsNullOrEmpty(webRequest.error))
        {
            try
            {
                RenviliaLog.Log("recv : " + packetType + " " + webRequest.text);
                dataFunc(webRequest.text);
            }
            catch (Exception e)
            {
                RenviliaLog.LogE("recv fail : " + packetType + " " + e);
            }
            
        }
        webRequest.Dispose();
    }
}
