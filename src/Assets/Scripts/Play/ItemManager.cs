/*
 * Keeps Item records keyed by the string form of their index, and registers each one in the saved
 * game data item list whenever it is fetched. GetItem creates missing entries, so lookups and
 * counts never hit a null item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoSingleton<ItemManager>
{
    protected Dictionary<string, Item> _items = new Dictionary<string, Item>();

    public void Clear()
    {
        _items.Clear();
    }

    public void SetItem(Item item)
    {
        if(false == _items.ContainsKey(item._index)) 
            _items.Add(item._index, null);

        _items[item._index] = item;
    }

    public void SetItem(object index, int count, bool save = false)
    {
        Item item = GetItem(index);
        item._count = count;

        // Counts above Max are clamped. Saving happens only when the caller asks for it and the
        // item allows it.
        if (item.Max < item._count) item._count = item.Max;

        if(save && item.isSave)
            GameInfo.Instance.Save();
    }

    public Item GetItem(object index)
    {
        string item_index = index.ToString();

        Item result = null;

        if(false == _items.ContainsKey(item_index))
        {
            result = new Item();
            result._index = item_index;
            _items.Add(item_index, result);
        }

        result = _items[item_index];

        // Every fetched item, new or cached, is also added to gameData._itemList if it is not
        // already there.
        if(false == GameInfo.Instance.gameData._itemList.Contains(result))
        {
            GameInfo.Instance.gameData._itemList.Add(result);
        }

        return _items[item_index];
    }

    public int ItemCount(object index)
    {
        return GetItem(index)._count;
    }
}
