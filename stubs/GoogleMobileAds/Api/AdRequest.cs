// Stand-in for the Google Mobile Ads plugin's AdRequest (GoogleMobileAds.Api): holds its test devices only.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
