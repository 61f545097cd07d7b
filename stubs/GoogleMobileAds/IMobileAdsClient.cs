// Stand-in for the Google Mobile Ads Unity plugin: the one interface src/GoogleMobileAds needs.
namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient
	{
		void Initialize(string appId);
	}
}
