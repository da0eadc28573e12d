/*
 * Shows BuildingsCostViewModel's list with the toolbar titled from the view model's own Title
 * rather than a translation key, with a tuned recycler view and no ad.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using Google.Android.Material.Snackbar;
using MvvmCross.DroidX.RecyclerView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class BuildingsCostActivity : BaseActivity<BuildingsCostViewModel>
    {
        /// <summary>
        /// Filled by Cheeseknife.Bind from the layout.
        /// </summary>
        [BindView(Resource.Id.recyclerView)] private MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.buildingsCost_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(ViewModel.Title, true);

            // Runs after Bind, so the field is set; nested scrolling is then turned off so an
            // enclosing scroll container scrolls the list.
            OptimizeRecyclerView(recyclerView);
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
