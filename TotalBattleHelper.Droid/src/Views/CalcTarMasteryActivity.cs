/*
 * Shows the TarMasteryEvent calculator with three recycler views (tar, rareTar, epicTar), each
 * laid out as a four-column grid, after loading an interstitial ad with no after-ad action set
 * here. Cheeseknife.Bind fills all three fields before they are configured.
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
    public class CalcTarMasteryActivity : BaseActivity<CalcTarMasteryViewModel>
    {
        /// <summary>
        /// Each field is bound to its own layout id, so each list shows its own collection.
        /// </summary>
        [BindView(Resource.Id.tarRecyclerView)] private MvxRecyclerView tarRecyclerView;
        [BindView(Resource.Id.rareTarRecyclerView)] private MvxRecyclerView rareTarRecyclerView;
        [BindView(Resource.Id.epicTarRecyclerView)] private MvxRecyclerView epicTarRecyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            //Load interstitial AD BEGIN
            LoadInterstitialAd();
            //Load interstitial AD END

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.calcTarMastery_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.TarMasteryEvent), true);

            // Each list gets its own GridLayoutManager, since a layout manager cannot be attached
            // to two recycler views at once; with 4 spans, 6 items give rows of 4 and 2.
            tarRecyclerView.SetLayoutManager(new GridLayoutManager(this, 4));
            rareTarRecyclerView.SetLayoutManager(new GridLayoutManager(this, 4));
            epicTarRecyclerView.SetLayoutManager(new GridLayoutManager(this, 4));

            // Applied to each list after its layout manager is set: fixed size and a 20-item view
            // cache.
            OptimizeRecyclerView(tarRecyclerView);
            OptimizeRecyclerView(rareTarRecyclerView);
            OptimizeRecyclerView(epicTarRecyclerView);
        }
    }
}
