/*
 * Shows the DoomsdayEvent results for DoomsDayResultViewModel in three recycler views, with no ad.
 * No layout manager is set here, so the lists use whatever the layout or view supplies.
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
    public class DoomsDayResultActivity : BaseActivity<DoomsDayResultViewModel>
    {
        /// <summary>
        /// Filled by Cheeseknife.Bind from the layout ids, so they are null before Bind runs.
        /// </summary>
        [BindView(Resource.Id.recyclerView_1)] private MvxRecyclerView recyclerView_1;
        [BindView(Resource.Id.recyclerView_2)] private MvxRecyclerView recyclerView_2;
        [BindView(Resource.Id.recyclerView_3)] private MvxRecyclerView recyclerView_3;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.doomsDayResult_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);

            SetToolbar(GetTranslation(LanguageKey.DoomsdayEvent), true);

            OptimizeRecyclerView(recyclerView_1);
            OptimizeRecyclerView(recyclerView_2);
            OptimizeRecyclerView(recyclerView_3);

            // Nested scrolling is turned off on all three lists so an enclosing scroll container
            // scrolls them together with the page.
            recyclerView_1.NestedScrollingEnabled = false;
            recyclerView_2.NestedScrollingEnabled = false;
            recyclerView_3.NestedScrollingEnabled = false;
        }
    }
}
