using UnityEngine;

namespace GoogleMobileAds.Common
{
    // This interface represents the callback actions that return from the Google ad server
    // and are then used to fire ad notifications on the ad object.
    internal interface IAdListener
    {
        void FireAdLoaded();

        /// <summary>
        /// The failure reason arrives only as this message string.
        /// </summary>
        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
