/*
 * Shows the PowerPointsEvent calculator for CalcPowerPointsViewModel as a four-column grid,
 * loading an interstitial ad before creation but setting no after-ad action here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{

    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalcPowerPointsActivity : BaseActivity<CalcPowerPointsViewModel>
    {
        /// <summary>
        /// Filled by Cheeseknife.Bind; the layout manager below must be set only after that.
        /// </summary>
        [BindView(Resource.Id.recyclerView)] private MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            //Load interstitial AD BEGIN
            LoadInterstitialAd();
            //Load interstitial AD END

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.calcPowerPoints_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.PowerPointsEvent), true);

            // Four spans lay items out in rows of four, so 10 items fill rows of 4, 4 and 2.
            recyclerView.SetLayoutManager(new GridLayoutManager(this, 4));
            OptimizeRecyclerView(recyclerView);
        }
    }
}
