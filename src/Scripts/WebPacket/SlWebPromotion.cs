/*
 * Defines the packets and sender for the PromotionList, ProgressPromotion and EntryPromotion calls
 * under the Promotion category. Each reply pairs result and errorMsg with either an array of
 * stPromotion or a single stPromotion. Every packet's ToString prints one name = value line per
 * field for logging. SlWebPromotion is a lazily created singleton whose Request methods serialize
 * a packet and run SendWeb.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region Promotion 패킷 데이터
#region PromotionList 패킷  
[Serializable]
public struct reqPromotionList
{
    public string userId;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respPromotionList
{
    public eServerResult result;
    public string errorMsg;
    public stPromotion[] listPromotion;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        // listPromotion is read without a null check, so it must be set; two entries give a
        // listPromotion[0]=... line and a listPromotion[1]=... line.
        for (int i = 0; i < listPromotion.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listPromotion", i, listPromotion[i]);
        return str;
    }
}
#endregion //PromotionList 패킷  

#region ProgressPromotion 패킷  
[Serializable]
public struct reqProgressPromotion
{
    public string userId;
    public int    promotionId;
    /// <summary>
    /// Plain int passed through from RequestProgressPromotion, and ToString prints it even when it
    /// is 0.
    /// </summary>
    public int    userData;

    /// <summary>
    /// With userId null, promotionId 3 and userData 0 this returns "promotionId = 3\nuserData =
    /// 0\n", since only the string field is skipped.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        str += "promotionId = " + promotionId.ToString() + "\n";
        str += "userData = " + userData.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respProgressPromotion
{
    public eServerResult result;
    public string errorMsg;
    public stPromotion promotion;   //진행중인 프로모션 갱신정보

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (promotion != null)
            str += "promotion = " + promotion.ToString() + "\n";
        return str;
    }
}
#endregion //ProgressPromotion 패킷  

#region EntryPromotion 패킷
[Serializable]
public struct reqEntryPromotion
{
    public string userId;
    public int    promotionId;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        str += "promotionId = " + promotionId.ToString() + "\n";
        return str;
    }
}

/// <summary>
/// Same layout as respProgressPromotion: the reply carries one stPromotion rather than a list.
/// </summary>
[Serializable]
public struct respEntryPromotion
{
    public eServerResult result;
    public string errorMsg;
    public stPromotion promotion;   //진행이 시작된 프로모션

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (promotion != null)
            str += "promotion = " + promotion.ToString() + "\n";
        return str;
    }
}
#endregion //EntryPromotion 패킷

#endregion // Promotion 패킷 데이터

public class SlWebPromotion : SlWebNet
{
    private static SlWebPromotion _instance = null;
    public static SlWebPromotion Inst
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
    /// Reuses a SlWebPromotion found in the scene, otherwise adds one to a new GameObject named
    /// after the type; either way it is kept across scene loads.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebPromotion)) as SlWebPromotion;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebPromotion).ToString());
                _instance = obj.AddComponent<SlWebPromotion>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region PromotionList 패킷 요청 함수
    public void RequestPromotionList(string userId, RecvData recvData)
    {
        reqPromotionList packet = new reqPromotionList();
        packet.userId = userId;
        // Posts to promotion/PromotionList.json, because SendWeb lowercases only the category.
        StartCoroutine(Inst.SendWeb("Promotion", "PromotionList", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //PromotionList 패킷 요청 함수

    #region ProgressPromotion 패킷 요청 함수
    /// <summary>
    /// Each call starts its own coroutine, so two quick calls post two separate requests, each with
    /// its own resend prompt on error.
    /// </summary>
    public void RequestProgressPromotion(string userId, int promotionId, int userData, RecvData recvData)
    {
        reqProgressPromotion packet = new reqProgressPromotion();
        packet.userId = userId;
        packet.promotionId = promotionId;
        packet.userData = userData;
        StartCoroutine(Inst.SendWeb("Promotion", "ProgressPromotion", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //ProgressPromotion 패킷 요청 함수

    #region EntryPromotion 패킷 요청 함수
    public void RequestEntryPromotion(string userId, int promotionId, RecvData recvData)
    {
        reqEntryPromotion packet = new reqEntryPromotion();
        packet.userId = userId;
        packet.promotionId = promotionId;
        // Shares the Promotion category with the other two calls and differs only in packet name
        // and body.
        StartCoroutine(Inst.SendWeb("Promotion", "EntryPromotion", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //EntryPromotion 패킷 요청 함수

}
