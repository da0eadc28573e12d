/*
 * Shows the citadel list and ties an interstitial ad to it. The action that runs after the ad
 * awaits ViewModel.Continue, and the ad load starts before the base activity is created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using System;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CitadelsActivity : BaseActivity<CitadelsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Assigned before LoadInterstitialAd so the action is already set when loading starts.
            AfterShowAdAction = new Action(async () => {
                await ViewModel.Continue();
            });
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.citadels_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.Citadels), true);
        }
    }
}
