/*
 * A shop popup with a cash tab and an item tab, which opens on the cash tab. Purchases go through
 * ItemBuyManager. On the callback, the bought item is added and its coin and cash prices are
 * deducted, using the ShopGoods table.
 */
using UnityEngine;

public class Popup_Shop : BasePopup
{
    public enum eTab
    {
        /// <summary>
        /// These values are indexes into _tabs.
        /// </summary>
        cash, item,
    }
    public TabWindow[] _tabs = new TabWindow[0];

    public override void OnWindow()
    {
        base.OnWindow();
        SelectDiaShop();
    }

    public override void OnClose()
    {
        base.OnClose();
        Destroy(gameObject);
    }

    #region IF

    public void SelectDiaShop()
    {
        SelectTab((int)eTab.cash);
    }

    public void SelectItemShop()
    {
        SelectTab((int)eTab.item);
    }

    public void SelectTab(int sel)
    {
        // Opens only the selected tab and closes the rest; an index outside the array closes them
        // all.
        for (int i = 0; i < _tabs.Length; ++i)
        {
            bool scrollEnable = i == sel;
            if (scrollEnable)
            {
                _tabs[i].OnWindow();
            }
            else
            {
                _tabs[i].OnClose();
            }
        }
    }

    public void BuyGoods(int index)
    {
        // For this id, the row depends on how many telescopes are owned: owning 2 buys row
        // 1000002.
        if (index == 1000000)
        {
            index += MonoSingleton<ItemManager>.Instance.ItemCount(eItem.telescope);
        }
        ItemBuyManager.Instance.BuyItem(index, RecvBuyShopGoods);
    }

    #endregion
    #region RECV
    protected void RecvBuyShopGoods(object o)
    {
        // The callback payload is used as the ShopGoods row.
        int index = (int)o;

        XmlBaseDoc docShopGoods = Singleton<XmlManager>.Instance.GetXml("ShopGoods", string.Empty);
        int itemId = docShopGoods.GetInt(index, "itemId");

        int itemCount = MonoSingleton<ItemManager>.Instance.ItemCount((eItem)itemId);

        MonoSingleton<ItemManager>.Instance.SetItem((eItem)itemId, itemCount + docShopGoods.GetInt(index, "count"));
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.coin, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin) - docShopGoods.GetInt(index, "coin"));
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.cash, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash) - docShopGoods.GetInt(index, "cash"));

        MonoSingleton<GameInfo>.Instance.Save();
    }
    #endregion

}
