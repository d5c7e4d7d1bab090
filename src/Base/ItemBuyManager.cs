/*
 * Handles a purchase from the ShopGoods table and reports success through a single stored
 * callback. BuyItem rejects rows with no item and purchases that would exceed the item's Max. It
 * then either starts an in-app purchase of the type listed in the Inapp table, or checks coin and
 * cash balances for an ordinary item and calls back at once. In-app results arrive through
 * BuyInappResult, which maps the product ID back to a shop ID before calling back. Only one
 * callback is held, so a second BuyItem before a result arrives replaces the first.
 */
using System;

using UnityEngine;

/// <summary>
/// 아이템의 결제 핸들링 및 기타 아이템 관련 작업을 처리합니다.
/// </summary>
public class ItemBuyManager
{
    public static ItemBuyManager Instance
    {
        get
        {
            // Created on first access and registered with InstanceAvatar, which later accesses
            // return.
            ItemBuyManager instance = InstanceAvatar.Get<ItemBuyManager>();
            if (instance == null)
            {
                instance = new ItemBuyManager();
                InstanceAvatar.Add(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// 아이템 구입 성공 콜백 시 호출되는 메소드 타입 정의
    /// </summary>
    /// <param name="o">구입한 상점 ID</param>
    public delegate void CallBack(object o);

    /// <summary>
    /// 아이템 구입에 대한 성공 콜백 메소드 호출 핸들러
    /// </summary>
    protected ItemBuyManager.CallBack callBack
    {
        get;
        set;
    }

    /// <summary>
    /// 아이템 구입
    /// </summary>
    /// <param name="shopID">구입할 아이템 ID</param>
    public void BuyItem(int shopID, ItemBuyManager.CallBack c)
    {
        // ShopGoods.xml 파일을 로드한다.
        XmlBaseDoc xmlShopGoods = Singleton<XmlManager>.Instance.GetXml("ShopGoods");

        // itemId/count의 값을 읽어온다.
        int itemId = xmlShopGoods.GetInt(shopID, "itemId");
        int itemCount = xmlShopGoods.GetInt(shopID, "count");

        // An itemId of 0 marks a shop row that cannot be bought.
        if (itemId == 0)
        {
            RenviliaLog.LogE("Invalid shop Id " + shopID);
            return;
        }

        var item = MonoSingleton<ItemManager>.Instance.GetItem((eItem)itemId);
        var max = item.Max;
        // Rejects overflowing the item's max: with max 99, 95 held and a pack of 10, the 105
        // exceeds 99 and nothing is bought.
        if (max < item._count + itemCount)
        {
            var msg = MsgBox.Create(1001018, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        // Stored only after the checks pass, so a rejected purchase keeps any earlier callback.
        callBack = c;

        // ShopGoods의 inapp 항목이 0이면 인앱결제 아이템이 아님을 뜻함.
        string inappID = xmlShopGoods.GetString(shopID, "inapp");
        if (inappID != "0")
        {
            // Focus observation stays off and the indicator stays on until BuyInappResult reverses
            // them.
            ObserverFocus.On(false, this);
            string msgConfirm = SlXmlMgr.Instance.GetUIText(1001019);

            EmIAP.Instance.InappResultCallback = new EmIAP.BuyInappResult(this.BuyInappResult);

            // 인앱결제 ID로 구입을 시도
            XmlBaseDoc xmlInapp = Singleton<XmlManager>.Instance.GetXml("Inapp");
            string xmlInappType = xmlInapp.GetString(inappID, "Type");
            // Type names are compared with the eInappBuyType names ignoring case; a type matching
            // none of the three starts no purchase.
            if (string.Equals(eInappBuyType.Consumable.ToString(), xmlInappType, StringComparison.OrdinalIgnoreCase))
            {
                Indicator.Show(true, this);
                EmIAP.Instance.BuyConsumable(inappID, msgConfirm);
            }
            else if (string.Equals(eInappBuyType.NonConsumable.ToString(), xmlInappType, StringComparison.OrdinalIgnoreCase))
            {
                Indicator.Show(true, this);
                EmIAP.Instance.BuyNonConsumable(inappID, msgConfirm);
            }
            else if (string.Equals(eInappBuyType.Subscription.ToString(), xmlInappType, StringComparison.OrdinalIgnoreCase))
            {
                Indicator.Show(true, this);
                EmIAP.Instance.BuySubscription(inappID, msgConfirm);
            }
        }
        else
        {
            // 인앱결제가 아닌 일반 아이템
            int priceCash = xmlShopGoods.GetInt(shopID, "cash");
            int priceCoin = xmlShopGoods.GetInt(shopID, "coin");

            // 구입에 필요한 코인이 부족함.
            if (MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin) < priceCoin)
            {
                MsgBox msg = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001008), BaseInstance<TopUI>.Instance.transform);
                return;
            }
            else if (MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash) < priceCash)
            {
                MsgBox msg = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001008), BaseInstance<TopUI>.Instance.transform);
                return;
            }

            if(null != callBack)
            {
                // The field is cleared before the call, so a callback that starts another purchase
                // can store its own.
                var c2 = callBack;
                callBack = null;
                c2(shopID);
            }
        }
    }

    public void BuyInappResult(int msgID, string productID, double cash, string orderID, string purchases, string currency, string payloadId)
    {
        // Undoes the indicator and focus changes made when the purchase began, whatever the
        // outcome.
        Indicator.Show(false, this);
        ObserverFocus.On(true, this);

        // A nonzero msgID is a failure whose UI text is shown; the callback is not run.
        if (msgID != 0)
        {
            MsgBox msg = MsgBox.Create(SlXmlMgr.Instance.GetUIText(msgID), BaseInstance<TopUI>.Instance.transform);
            return;
        }

        BuyInappResult((object)productID);
    }

    protected void BuyInappResult(object o)
    {
        if(null == o)
        {
            return;
        }

        // Only an exact string type is accepted, and an empty product ID does nothing.
        if(typeof(string) == o.GetType())
        {
            string inappID = (string)o;
            if (string.IsNullOrEmpty(inappID) == false)
            {
                XmlBaseDoc xmlInapp = Singleton<XmlManager>.Instance.GetXml("Inapp");
                // The callback receives the ShopID listed for the product in the Inapp table.
                int shopID = xmlInapp.GetInt(inappID, "ShopID");

                if(null != callBack)
                {
                    var c = callBack;
                    callBack = null;
                    c(shopID);
                }
            }
        }
    }
}
