/*
 * A single long-lived component sends the item requests, random box and coupon use, under the
 * "Item" category. Inst finds an existing component or creates a GameObject for it and keeps it
 * across scene loads. Each request serializes its req struct with JsonUtility and starts SendWeb
 * as a coroutine with the caller's callback.
 */
using UnityEngine;

public class SlWebItem : SlWebNet
{
    private static SlWebItem _instance = null;
    public static SlWebItem Inst
    {
        get
        {
            if (_instance == null) CreateInstance();
            return _instance;
        }
    }

    private static void CreateInstance()
    {
        if (_instance == null)
        {
            // A scene-placed component is reused before a new GameObject is created.
            _instance = FindObjectOfType(typeof(SlWebItem)) as SlWebItem;
            if (_instance == null)
            {
                GameObject obj = new GameObject(typeof(SlWebItem).ToString());
                _instance = obj.AddComponent<SlWebItem>();
            }
            DontDestroyOnLoad(_instance);
        }

    }

    public void RequestRandomBox(string userId, string randomBoxType, RecvData recvData)
    {
        reqRandomBox sendData;
        sendData = new reqRandomBox();

        sendData.userId = userId;
        sendData.randomBoxType = randomBoxType;

        // The iterator comes from Inst but runs on this component's StartCoroutine.
        StartCoroutine(Inst.SendWeb("Item", "RandomBox", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestUseCoupon(string userId, string couponCode, RecvData recvData)
    {
        reqUseCoupon sendData;
        sendData = new reqUseCoupon();

        sendData.userId = userId;
        sendData.couponCode = couponCode;

        StartCoroutine(Inst.SendWeb("Item", "UseCoupon", JsonUtility.ToJson(sendData), recvData));
    }
}
