// Stand-in for the Google Mobile Ads plugin's RewardBasedVideoAd (GoogleMobileAds.Api): a blank ad service.
// A load always succeeds; showing raises opening, started, rewarded and closed at once (BlankAd).
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd : BlankAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        protected override void Showing()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
