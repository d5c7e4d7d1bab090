// Items. The names are ItemManager / Item.xml keys; the numbers are ShopGoods "itemId" (0 means no item).
public enum eItem
{
    coin = 1,
    cash = 2,
    telescope = 3,
}
