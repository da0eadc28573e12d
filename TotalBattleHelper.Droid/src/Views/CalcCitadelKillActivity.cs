/*
 * Hosts the CitadelWallsKiller calculator and starts loading an interstitial ad as soon as the
 * activity is created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalcCitadelKillActivity : BaseActivity<CalcCitadelKillViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set first, so that if ShowAdEvent arrives with no ad loaded, BaseActivity's handler
            // still calls ViewModel.Continue.
            AfterShowAdAction = () =>
            {
                ViewModel.Continue();
            };
            // Runs before base.OnCreate; it uses settings and AdsService but not the view model or
            // the toolbar.
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.calc_citadel_kill_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.CitadelWallsKiller), true);
        }
    }
}
