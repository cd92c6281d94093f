// Stand-in for the Google Mobile Ads plugin's event argument types (GoogleMobileAds.Api): no fields.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
