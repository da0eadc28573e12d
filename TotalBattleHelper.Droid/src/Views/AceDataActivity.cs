/*
 * Shows the SquadsKiller screen for AceDataViewModel, preparing an interstitial ad first and
 * handing the base activity an after-ad action that continues the view model's flow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using Google.Android.Material.Snackbar;
using MvvmCross.DroidX.RecyclerView;
using System;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class AceDataActivity : BaseActivity<AceDataViewModel>
    {
        /// <summary>
        /// The after-ad action and the ad load are set up before base.OnCreate runs.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Show AD BEGIN
            AfterShowAdAction = async () =>
            {
                // Awaited inside the async lambda, so Continue runs only when the base activity
                // invokes this action.
                await ViewModel.Continue();
            };

            //Load interstitial AD
            LoadInterstitialAd();
            // Show AD END

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.aceData_activity);

            // The toolbar field is assigned before SetToolbar, which applies the translated title.
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.SquadsKiller), true);
        }
    }
}
