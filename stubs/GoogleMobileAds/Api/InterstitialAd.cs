// Stand-in for the Google Mobile Ads plugin's InterstitialAd (GoogleMobileAds.Api): a blank ad service.
// A load always succeeds; showing raises opening and closed at once (BlankAd).
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : BlankAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        // A blank ad holds no native view to release.
        public void Destroy()
        {
        }
    }
}
