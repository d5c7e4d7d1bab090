/*
 * Keeps the telescope buy slot in step with the owned count, enabling Buy while below the item's
 * max and showing the count or MAX in the subtitle.
 */
using UnityEngine;

public class ItemBuySlot_Telescope : MonoBehaviour
{
    public UILabel _uiLabelSubTitle;
    public UIButton _uiBtnBuy;

    /// <summary>
    /// -1 never equals a count, so the first check always refreshes.
    /// </summary>
    protected int _upgradeCount = -1;

    protected void Update()
    {
        // Polls every frame but refreshes only when the count has changed.
        OnEnable();
    }

    protected void OnEnable()
    {
        var item = MonoSingleton<ItemManager>.Instance.GetItem(eItem.telescope);
        if (_upgradeCount != item._count)
        {
            _upgradeCount = item._count;
            int max = item.Max;
            _uiBtnBuy.isEnabled = max > item._count;

            if(_uiBtnBuy.isEnabled)
            {
                _uiLabelSubTitle.text = string.Format(SlXmlMgr.Instance.GetUIText(1101102), item._count);
            }
            else
            {
                _uiLabelSubTitle.text = string.Format(SlXmlMgr.Instance.GetUIText(1101102), "MAX");
            }
        }
    }
}
