/*
 * Front for several ad networks. Inst loads the AdsMgr GameObject through ResourceLoader on first
 * use, and Init files each child AdsBaseMgr under every ADS_CATEGORY its name contains. Video
 * requests try Unity Ads, then Vungle; banners go to AdMob; interstitials go through AdMob or
 * AppLovin. Each show call stores the caller's callback in an onCompleteViewAds event, which the
 * network manager's completion invokes and then clears.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UnityEvent carrying the completion flag that the network managers pass back.
/// </summary>
[System.Serializable]
public class onCompleteViewAds : UnityEvent<bool> {}


public class AdsMgr : MonoBehaviour
{
	static AdsMgr _inst = null;

    private onCompleteViewAds m_CompleteVedio = null;
    private onCompleteViewAds m_CompletePopAds = null;

    private SortedList<ADS_CATEGORY, AdsBaseMgr> m_Ads = new SortedList<ADS_CATEGORY, AdsBaseMgr>();

    public static AdsMgr Inst
    {
        get
        {
            // Unity's bool test also treats a destroyed AdsMgr as missing, so it is loaded again.
            if (!_inst)
            {
                GameObject obj = Singleton<ResourceLoader>.Instance.LoadFromResource<GameObject>("AdsMgr");
                _inst = obj.GetComponent<AdsMgr>();
            }
            return _inst;
        }
    }

	void Awake()
    {
		// Survives scene loads, and the child managers are registered at once in Init.
		DontDestroyOnLoad( this );

        Init();
	}

    public string APPID_UNITYADS
    {
        get { return "YOUR_UNITYADS_GAME_ID"; }
    }

    public string ADS_NAME_UNITYADS
    {
        get { return "rewardedVideo"; }
    }

    public string APPID_ADCOLONY
    {
        get 
        {
            return "YOUR_ADCOLONY_APP_ID";
        }
    }

    public string ADS_ID_ADCOLONY
    {
        get
        {
            return "YOUR_ADCOLONY_ZONE_ID";
        }
    }

    /// <summary>
    /// Returns the Android-named Vungle id on every platform.
    /// </summary>
    public string APPID_VUNGLE
    {
        get { return APPID_VUNGLE_AOS; }
    }

    public string APPID_VUNGLE_AOS
    {
        get { return "YOUR_VUNGLE_APP_ID"; }
    }

    public string APPID_VUNGLE_IOS
    {
        get { return string.Empty; }
    }

    public string APPID_ADMOB_BANNER
    {
        get { return "YOUR_ADMOB_BANNER_UNIT_ID"; }
    }

    public string APPID_ADMOB_INTERSTITIAL
    {
        get { return "YOUR_ADMOB_INTERSTITIAL_UNIT_ID"; }
    }

    private void Init()
	{
        AdsBaseMgr mgr;

        // Only direct children are scanned, and only ADS_CATEGORY values 0 to 3 are tried. The
        // match is a case-sensitive substring test on the GameObject name. The first child to
        // claim a category keeps it, and one child may claim several categories.
        for (int i = 0; i < transform.childCount; ++i)
        {
            mgr = transform.GetChild(i).GetComponent<AdsBaseMgr>();

            if (mgr == null)
                continue;

            string name = mgr.gameObject.name;

            for (int c = 0; c < 4; ++c)
            {
                ADS_CATEGORY category = (ADS_CATEGORY)c;

                if (name.Contains(category.ToString()) && !m_Ads.ContainsKey(category))
                {
                    m_Ads.Add(category, mgr);
                }
            }
        }
    }

    /// <summary>
    /// Creates m_CompleteVedio, so it must run before ShowVideo. Unity Ads and Vungle are
    /// initialized only when registered.
    /// </summary>
    public void InitVedioAds()
    {
        if (m_CompleteVedio == null)
            m_CompleteVedio = new onCompleteViewAds();

        if (m_Ads.ContainsKey(ADS_CATEGORY.unityads))
        {
            m_Ads[ADS_CATEGORY.unityads].GetComponent<AdsUnityAdsMgr>().Init();
        }

        if (m_Ads.ContainsKey(ADS_CATEGORY.vungle))
        {
            m_Ads[ADS_CATEGORY.vungle].GetComponent<AdsVungleMgr>().Init();
        }
    }

    /// <summary>
    /// Indexes both entries directly, so unityads and vungle must both be registered or
    /// KeyNotFoundException is thrown.
    /// </summary>
    public bool IsReadyVedioAds()
    {
        AdsUnityAdsMgr unity = m_Ads[ADS_CATEGORY.unityads].GetComponent<AdsUnityAdsMgr>();
        AdsVungleMgr vungle = m_Ads[ADS_CATEGORY.vungle].GetComponent<AdsVungleMgr>();

        return unity.IsReadyAds() || vungle.IsReadyAds();
    }

    /// <summary>
    /// Replaces any earlier listener so only this caller is told. Falls back from Unity Ads to
    /// Vungle, and reports false at once when neither is ready.
    /// </summary>
    public void ShowVideo(UnityAction<bool> complete)
    {
        m_CompleteVedio.RemoveAllListeners();
        m_CompleteVedio.AddListener(complete);
        AdsUnityAdsMgr unity = m_Ads[ADS_CATEGORY.unityads].GetComponent<AdsUnityAdsMgr>();
        if (unity != null && unity.IsReadyAds())
        {
            unity.ShowAds(OnCompleteShowVedio);
            return;
        }

        AdsVungleMgr vungle = m_Ads[ADS_CATEGORY.vungle].GetComponent<AdsVungleMgr>();
        if (vungle != null && vungle.IsReadyAds())
        {
            vungle.ShowAds(OnCompleteShowVedio);
            return;
        }
        OnCompleteShowVedio(false);
    }

    void OnCompleteShowVedio(bool isCompelete)
    {
        // Listeners are cleared after the call, so a later completion reaches nobody until the
        // next show call.
        m_CompleteVedio.Invoke(isCompelete);
        m_CompleteVedio.RemoveAllListeners();
    }

    /// <summary>
    /// Sets up both AdMob's banner at pos and its interstitial, and initializes AppLovin when it is
    /// registered.
    /// </summary>
    public void InitBanners(eAdPos pos = eAdPos.Bottom)
    {
        if (m_Ads.ContainsKey(ADS_CATEGORY.admob) == true)
        {
            AdsAdmobMgr mgr = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>();
            mgr.InitBanner(pos);
            mgr.InitInterstitaial();
        }

        if (m_Ads.ContainsKey(ADS_CATEGORY.applovin))
        {
            AdsApplovinMgr mgr = m_Ads[ADS_CATEGORY.applovin].GetComponent<AdsApplovinMgr>();
            mgr.Init();
        }
    }
    /// <summary>
    /// Banner calls act on AdMob only; when it is not registered they do nothing or return false.
    /// </summary>
    public void ShowBannerAds()
    {
        if (m_Ads.ContainsKey(ADS_CATEGORY.admob) == true)
        {
            AdsAdmobMgr mgr = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>();
            mgr.ShowBanner();
        }
    }

    public void HideBannerAds()
    {
        if (m_Ads.ContainsKey(ADS_CATEGORY.admob) == true)
        {
            AdsAdmobMgr mgr = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>();
            mgr.HideBanner();
        }
    }

    public bool IsReadyBannerAds()
    {
        if (m_Ads.ContainsKey(ADS_CATEGORY.admob) == true)
        {
            AdsAdmobMgr mgr = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>();
            return mgr.IsBannerReady();
        }
        return false;
    }

    /// <summary>
    /// The event is created on first use here. A null complete is allowed, and then the result
    /// reaches no listener.
    /// </summary>
    public void ShowpopAds(UnityAction<bool> complete)
    {
        if (m_CompletePopAds == null)
            m_CompletePopAds = new onCompleteViewAds();

        m_CompletePopAds.RemoveAllListeners();
        if (complete != null)
            m_CompletePopAds.AddListener(complete);

        // Random.Range with ints excludes 100, so rand runs from 0 to 99 and this test holds on
        // every call.
        int rand = Random.Range(0, 100);

        if (rand <= 100)
        {
            AdsAdmobMgr mgr = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>();

            if (mgr != null)
            {
                RenviliaLog.Log("1");

                if (mgr.IsReadyAdsInterstitaial())
                {
                    RenviliaLog.Log("2");

                    mgr.ShowAds(OnCompleteShowPopads);
                }
                else
                {
                    OnCompleteShowPopads(false);
                }
            }
        }
        else
        {
            AdsApplovinMgr mgr = m_Ads[ADS_CATEGORY.applovin].GetComponent<AdsApplovinMgr>();

            if (mgr != null && mgr.IsReadyAds())
            {
                mgr.ShowAds(OnCompleteShowPopads);
            }
            else
            {
                OnCompleteShowPopads(false);
            }
        }
    }

    void OnCompleteShowPopads(bool isCompelete)
    {
        m_CompletePopAds.Invoke(isCompelete);
        m_CompletePopAds.RemoveAllListeners();
    }

    /// <summary>
    /// True when either network has an interstitial ready, but only when both components are found;
    /// both keys must be registered.
    /// </summary>
    public bool IsReadyPopupAds()
    {
        AdsAdmobMgr admob = m_Ads[ADS_CATEGORY.admob].GetComponent<AdsAdmobMgr>(); 
        AdsApplovinMgr applovin = m_Ads[ADS_CATEGORY.applovin].GetComponent<AdsApplovinMgr>();

        if (admob != null && applovin != null)
            return admob.IsReadyAdsInterstitaial() || applovin.IsReadyAds();

        return false;
    }
}
