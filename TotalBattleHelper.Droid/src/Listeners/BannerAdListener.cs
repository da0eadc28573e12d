/*
 * Handles banner ad events for the main activity. A loaded ad makes the banner visible. A failed
 * load hides it and logs the error through the activity's view model. It then schedules one retry
 * after two minutes, but only if the device is online, and sends the new request on the UI thread.
 * Clicks are only logged.
 */
using Android.Gms.Ads;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TotalBattleHelper.Droid.Views;

namespace TotalBattleHelper.Droid.Listeners
{
    public class BannerAdListener : AdListener
    {
        private readonly MainActivity _mainActivity;
        private readonly AdView _banner;

        public BannerAdListener(MainActivity mainActivity, AdView banner)
        {
            _mainActivity = mainActivity;
            _banner = banner;
        }

        public override void OnAdClicked()
        {
            base.OnAdClicked();
            _mainActivity.BaseViewModel.LogEvent("OnAdClicked");
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

            // The check skips setting the visibility when the banner is already visible.
            if (_banner.Visibility != Android.Views.ViewStates.Visible)
            {
                _banner.Visibility = Android.Views.ViewStates.Visible;
            }
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            base.OnAdFailedToLoad(p0);
            // Invisible hides the banner but keeps its layout space, so the screen does not shift.
            _banner.Visibility = Android.Views.ViewStates.Invisible;
            _mainActivity.BaseViewModel.LogEvent("OnAdFailedToLoad", new Dictionary<string, string> { { "LoadAdError", p0.Message } });


            // The retry is not awaited, and the empty catch drops any error from the check, the
            // delay or the posting. A failed retry comes back into this handler, so retries repeat
            // every two minutes while loads keep failing and the device stays online.
            _ = Task.Run(async () =>
              {
                  try
                  {
                      if (CrossConnectivity.Current.IsConnected)
                      {
                          await Task.Delay(TimeSpan.FromMinutes(2));

                        // The view is touched here, so the request is sent from the UI thread
                        // rather than the background task.
                        _mainActivity.RunOnUiThread(() =>
                          {
                              _banner.LoadAd(_mainActivity.AdsService.GetAdRequest());
                          });
                      }
                  }
                  catch (Exception)
                  {
                  }

              });
        }
    }
}
