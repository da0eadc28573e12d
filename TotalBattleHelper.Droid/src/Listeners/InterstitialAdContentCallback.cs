/*
 * Handles full-screen events of an interstitial ad for an activity. On dismissal it records the
 * current UTC time as the last interstitial display in settings, drops the used ad, starts loading
 * the next one, and then runs the activity's pending follow-up action. A failed show does the same
 * but records no time. A shown ad is only logged.
 */
using Android.Gms.Ads;
using MvvmCross.ViewModels;
using System;
using TotalBattleHelper.Droid.Views;

namespace TotalBattleHelper.Droid.Listeners
{
    public class InterstitialAdContentCallback<T> : FullScreenContentCallback where T : class, IMvxViewModel
    {
        private readonly BaseActivity<T> _activity;

        public InterstitialAdContentCallback(BaseActivity<T> activity)
        {
            _activity = activity;
        }

        public override void OnAdDismissedFullScreenContent()
        {
            base.OnAdDismissedFullScreenContent();
            _activity.BaseViewModel.LogEvent("OnAdDismissedFullScreenContent");

            // The time is in UTC, so later comparisons do not depend on the device's time zone.
            Core.SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow;

            // The ad is cleared before LoadInterstitialAd is called, so the activity holds no used
            // ad while the next one loads.
            _activity.interstitialAd = null;
            _activity.LoadInterstitialAd();
            // With the null-conditional call, nothing runs when no follow-up action was set.
            _activity.AfterShowAdAction?.Invoke();
        }

        public override void OnAdFailedToShowFullScreenContent(AdError p0)
        {
            base.OnAdFailedToShowFullScreenContent(p0);
            _activity.BaseViewModel.LogEvent("OnAdFailedToShowFullScreenContent", "AdError", p0.Message);

            // As after a dismissed ad, a new ad is loaded and the follow-up action still runs.
            _activity.interstitialAd = null;
            _activity.LoadInterstitialAd();
            _activity.AfterShowAdAction?.Invoke();
        }

        public override void OnAdShowedFullScreenContent()
        {
            base.OnAdShowedFullScreenContent();
            _activity.BaseViewModel.LogEvent("OnAdShowedFullScreenContent");
        }
    }
}
