// Stand-in only (no such class in the Google Mobile Ads plugin): what InterstitialAd and RewardBasedVideoAd
// share as blank ads. A load always succeeds; showing a loaded ad raises opening, its own events and closed at once.
using System;

namespace GoogleMobileAds.Api
{
    public abstract class BlankAd
    {
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable 0067 // never raised by the blank service
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 0067
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Showing();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // The ad's own events between opening and closed.
        protected virtual void Showing()
        {
        }
    }
}
