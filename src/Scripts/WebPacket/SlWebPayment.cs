/*
 * Defines the packets and sender for two payment calls under the Payment category. RequestPayload
 * posts the user, a shop entry and an in-app id, and its reply carries a payloadId.
 * RequestPurchaseItem posts a payloadId together with the currency code, localized price, order id
 * and purchase token, and its reply carries an inappId. Both go through SendWeb, so their
 * callbacks see only the raw reply text, and only when the request had no network error.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region Payment 패킷 데이터
#region Payload 패킷  
[Serializable]
public struct reqPayload
{
    public string userId;
    /// <summary>
    /// Value field, so ToString prints it even when it is 0, as "shopId = 0".
    /// </summary>
    public int    shopId;
    public string inappId;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        str += "shopId = " + shopId.ToString() + "\n";
        if (inappId != null)
            str += "inappId = " + inappId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respPayload
{
    public eServerResult result;
    public string errorMsg;
    public string payloadId;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (payloadId != null)
            str += "payloadId = " + payloadId.ToString() + "\n";
        return str;
    }
}
#endregion //Payload 패킷  

#region PurchaseItem 패킷  
[Serializable]
public struct reqPurchaseItem
{
    public string payloadId;
    public string isoCurrencyCode;
    /// <summary>
    /// A double, so ToString always prints it, using the current culture's number format.
    /// </summary>
    public double localizedPrice;
    public string orderId;
    public string purchaseToken;

    public override string ToString()
    {
        string str = string.Empty;
        if (payloadId != null)
            str += "payloadId = " + payloadId.ToString() + "\n";
        if (isoCurrencyCode != null)
            str += "isoCurrencyCode = " + isoCurrencyCode.ToString() + "\n";
        str += "localizedPrice = " + localizedPrice.ToString() + "\n";
        if (orderId != null)
            str += "orderId = " + orderId.ToString() + "\n";
        if (purchaseToken != null)
            str += "purchaseToken = " + purchaseToken.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respPurchaseItem
{
    public eServerResult result;
    public string errorMsg;
    public string inappId;

    /// <summary>
    /// Prints result always, then errorMsg and inappId only when they are non-null.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (inappId != null)
            str += "inappId = " + inappId.ToString() + "\n";
        return str;
    }
}
#endregion //PurchaseItem 패킷  

#endregion // Payment 패킷 데이터

public class SlWebPayment : SlWebNet
{
    private static SlWebPayment _instance = null;
    public static SlWebPayment Inst
    {
        get
        {
            if (_instance == null)
            {
                CreateInstance();
            }
            return _instance;
        }

    }

    /// <summary>
    /// Same lookup-then-create path as the other senders: a component found in the scene wins,
    /// otherwise one is added to a new GameObject, and it survives scene loads.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebPayment)) as SlWebPayment;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebPayment).ToString());
                _instance = obj.AddComponent<SlWebPayment>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region Payload 패킷 요청 함수
    public void RequestPayload(string userId, int shopId, string inappId, RecvData recvData)
    {
        reqPayload packet = new reqPayload();
        packet.userId = userId;
        packet.shopId = shopId;
        packet.inappId = inappId;
        // Goes to payment/Payload.json under NetConfig.ServerUrl.
        StartCoroutine(Inst.SendWeb("Payment", "Payload", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //Payload 패킷 요청 함수

    #region PurchaseItem 패킷 요청 함수
    /// <summary>
    /// Arguments are copied field by field into the packet, and nothing here checks them, so null
    /// strings reach JsonUtility as they are.
    /// </summary>
    public void RequestPurchaseItem(string payloadId, string isoCurrencyCode, double localizedPrice, string orderId, string purchaseToken, RecvData recvData)
    {
        reqPurchaseItem packet = new reqPurchaseItem();
        packet.payloadId = payloadId;
        packet.isoCurrencyCode = isoCurrencyCode;
        packet.localizedPrice = localizedPrice;
        packet.orderId = orderId;
        packet.purchaseToken = purchaseToken;
        // As with every sender, a network error opens the resend prompt, so the same purchase body
        // can be posted more than once if the player chooses to resend.
        StartCoroutine(Inst.SendWeb("Payment", "PurchaseItem", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //PurchaseItem 패킷 요청 함수

}
