/*
 * Reuses the coin label's animated counting for the cash item count.
 */
using UnityEngine;

public class LabelGetCash : LabelGetCoin
{
	protected override int GetCount()
	{
		return MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash);
	}
}
