/*
 * Initializes the Google Mobile Ads SDK on Android through one shared client. It gets the Unity
 * player's current activity and passes it, with the app id, to the static Java
 * MobileAds.initialize method.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        private static MobileAdsClient instance = new MobileAdsClient ();

        /// <summary>
        /// The private constructor leaves the eagerly created static field as the only instance.
        /// </summary>
        private MobileAdsClient () { }

        public static MobileAdsClient Instance {
            get
            {
                return instance;
            }
        }

        public void Initialize (string appId)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
            AndroidJavaClass mobileAdsClass = new AndroidJavaClass ("com.google.android.gms.ads.MobileAds");
            mobileAdsClass.CallStatic ("initialize", activity, appId);
        }
    }
}
