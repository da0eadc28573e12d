/*
 * Receives the result of an interstitial ad request for an activity. On success it stores the ad
 * on the activity. On failure it logs the error and clears the stored ad. In both cases it resets
 * the activity's IsAdLoading flag.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using MvvmCross.ViewModels;
using TotalBattleHelper.Droid.Views;

namespace TotalBattleHelper.Droid.Listeners
{
    public class CustomInterstitialAdLoadCallback<T> : Common.InterstitialAdLoadCallback where T : class, IMvxViewModel
    {
        private readonly BaseActivity<T> _activity;

        public CustomInterstitialAdLoadCallback(BaseActivity<T> activity)
        {
            _activity = activity;
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            base.OnAdFailedToLoad(p0);
            _activity.BaseViewModel.LogEvent("OnAdFailedToLoad", "LoadAdError", p0.Message);

            // The stored ad is cleared so that a failed request leaves no earlier ad behind.
            _activity.interstitialAd = null;
            _activity.IsAdLoading = false;
        }

        public override void OnInterstitialAdLoaded(InterstitialAd interstitialAd)
        {
            base.OnAdLoaded(interstitialAd);
            _activity.interstitialAd = interstitialAd;
            _activity.IsAdLoading = false;
        }
    }
}
