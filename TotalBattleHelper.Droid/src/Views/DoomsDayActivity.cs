/*
 * Shows the DoomsdayEvent input screen for DoomsDayViewModel with three horizontal recycler views.
 * Before base.OnCreate it sets an after-ad action that awaits the view model's Continue and loads
 * an interstitial ad. After SetContentView, Cheeseknife.Bind fills the three list fields, which
 * only then get their layout managers and tuning.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{

    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class DoomsDayActivity : BaseActivity<DoomsDayViewModel>
    {
        /// <summary>
        /// Bound to separate layout ids, so each of the three lists is configured and filled on its
        /// own.
        /// </summary>
        [BindView(Resource.Id.recyclerView_1)] private MvxRecyclerView recyclerView_1;
        [BindView(Resource.Id.recyclerView_2)] private MvxRecyclerView recyclerView_2;
        [BindView(Resource.Id.recyclerView_3)] private MvxRecyclerView recyclerView_3;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Show AD BEGIN
            AfterShowAdAction = async () =>
            {
                await ViewModel.Continue();
            };

            //Load interstitial AD
            LoadInterstitialAd();
            // Show AD END

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.doomsDay_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.DoomsdayEvent), true);

            // Horizontal orientation with reverseLayout false lays each list out left to right in
            // one scrolling row; each list needs its own manager instance.
            recyclerView_1.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
            recyclerView_2.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
            recyclerView_3.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));

            // Fixed size and a 20-item view cache are applied to each list once its layout manager
            // is in place.
            OptimizeRecyclerView(recyclerView_1);
            OptimizeRecyclerView(recyclerView_2);
            OptimizeRecyclerView(recyclerView_3);
        }
    }
}
