// Stand-in for the Google Mobile Ads plugin (3.x) rewarded video: a video is ready once requested, "plays" at once and reports it was watched.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		bool loaded;

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		// The plugin's type is EventHandler<AdFailedToLoadEventArgs>; that class lives in src, out of this assembly's
		// sight. Loading never fails here, so no handler is kept.
		public event EventHandler<EventArgs> OnAdFailedToLoad { add { } remove { } }

		public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
