// Stand-in for the Google Mobile Ads plugin's BannerView, AdSize and AdPosition (GoogleMobileAds.Api):
// a banner that never loads and takes no room.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
#pragma warning disable 0067 // no load is ever requested
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 0067

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public float GetHeightInPixels()
        {
            return 0f;
        }

        public void Hide()
        {
        }

        // A blank banner holds no native view to release.
        public void Destroy()
        {
        }
    }
}
