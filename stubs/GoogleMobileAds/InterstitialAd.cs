// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): no ad network is reached.
// An interstitial loads at once when asked, and Show() counts as the ad being shown and closed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        private bool _loaded;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        /// <summary>Never raised: loading always succeeds here.</summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdClosed;

        public string AdUnitId { get; private set; }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>Shows the loaded ad, which is closed at once; the ad is then used up.</summary>
        public void Show()
        {
            if (!_loaded)
            {
                return;
            }

            _loaded = false;
            var handler = OnAdClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
