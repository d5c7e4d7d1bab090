/// <summary>
/// Purchase kinds, then EmIAP, a lazily created singleton whose three Buy methods ignore confirmMsg
/// and share Buy. Buy asks Billing.Purchase and reports once per attempt: 0 with fixed order,
/// token, KRW and payload values on success, or MsgBuyFail with empty strings on failure. Cash is
/// 0.0 either way.
/// </summary>
public enum eInappBuyType
{
    Consumable,
    NonConsumable,
    Subscription
}

// The game's in-app purchase wrapper: asks the store (Billing) and answers InappResultCallback once per attempt.
public class EmIAP
{
    public delegate void BuyInappResult(int msgID, string productID, double cash, string orderID, string purchases, string currency, string payloadId);

    // UI text id shown when the store did not sell the product.
    public const int MsgBuyFail = 1001020;

    static EmIAP _instance;

    public static EmIAP Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EmIAP();
            }
            return _instance;
        }
    }

    public BuyInappResult InappResultCallback;

    public void BuyConsumable(string inappID, string confirmMsg)
    {
        Buy(inappID);
    }

    public void BuyNonConsumable(string inappID, string confirmMsg)
    {
        Buy(inappID);
    }

    public void BuySubscription(string inappID, string confirmMsg)
    {
        Buy(inappID);
    }

    void Buy(string inappID)
    {
        BuyInappResult callback = InappResultCallback;
        // Without a callback, no purchase is attempted at all.
        if (callback == null)
        {
            return;
        }

        if (Billing.Purchase(inappID))
        {
            callback(0, inappID, 0.0, "order", "token", "KRW", "payload");
        }
        else
        {
            callback(MsgBuyFail, inappID, 0.0, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }
}
