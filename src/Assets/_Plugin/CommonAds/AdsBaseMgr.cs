using UnityEngine;

// Ad networks; AdsMgr files each child of its prefab under the category its name contains.
public enum ADS_CATEGORY
{
    admob,
    applovin,
    unityads,
    vungle
}

public enum eAdPos
{
    Top,
    Bottom
}

// Base of the per-network managers (children of the "AdsMgr" prefab).
public class AdsBaseMgr : MonoBehaviour
{
}
