/*
 * Event data carrying the message text of an ad that failed to load.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
