/*
 * Wraps a Google Mobile Ads smart banner at the bottom of the screen. Init builds the BannerView
 * once and hooks its load callbacks, which keep requestSucess current for IsLoaded. clear unhooks
 * and destroys the banner so Init can build a fresh one. Init must run before GetBannerHeight or
 * clear, because both use _bannerView without a null check.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdBannerView : IAd
{
    protected GoogleMobileAds.Api.BannerView _bannerView;
    
    public static string ADEVENT_ADBannerViewLoadedFailed = "adevent_AdInterstitial_adloadedFailed";

    private bool inited;

    private bool requestSucess = false;

    private bool requesting = false;

    private GoogleMobileAds.Api.AdRequest bannerRequest;

    public bool shown = false;

    public AdBannerView()
    {
    }
    
        
    /// <summary>
    /// The inited guard makes repeat calls do nothing. The ad unit id is read from AdManager at
    /// this moment, so AdManager.Init has to have set it first.
    /// </summary>
    public void Init()
    {
        if (!inited)
        {
            _bannerView = new BannerView(AdManager.Instance.banner_adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            _bannerView.OnAdLoaded += this.Banner_HandleOnAdLoaded;
            _bannerView.OnAdFailedToLoad += this.Banner_HandleOnAdFailedToLoad;
            inited = true;
            Debug.Log("ADManager:Banner Init");
        }
    }

    public void Request()
    {

    }

    public float GetBannerHeight()
    {
        return _bannerView.GetHeightInPixels();
    }

    public bool IsLoaded()
    {
        return requestSucess;
    }

    public void Show(System.Action callback = null, string trigger = "unknown")
    {

    }

    /// <summary>
    /// The null check lets Hide run before Init without throwing; shown is cleared before the
    /// native hide.
    /// </summary>
    public void Hide()
    {
        if (_bannerView != null)
        {
            this.shown = false;
            _bannerView.Hide();
            Debug.Log("hide:00000000");
        }
    }

    private void Banner_HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        requestSucess = true;
        requesting = false;
        Debug.Log("ADManager:Banner Loaded");
    }

    private void Banner_HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        requestSucess = false;
        requesting = false;
        Debug.Log("ADManager:Banner Faill");
    }

    public void clear()
    {
        _bannerView.OnAdLoaded -= this.Banner_HandleOnAdLoaded;
        _bannerView.OnAdFailedToLoad -= this.Banner_HandleOnAdFailedToLoad;
        _bannerView.Destroy();
        inited = false;
    }
}
