/*
 * Shows squad details in a four-column grid of a recycler view, with the toolbar titled from the
 * translation for SquadDetails.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SquadDetailsActivity : BaseActivity<SquadDetailsViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.squad_details_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // Bound only after SetContentView, because BindView looks up recyclerView in the
            // inflated layout.
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.SquadDetails), true);

            GridLayoutManager layoutManager = new GridLayoutManager(this, 4);
            recyclerView.SetLayoutManager(layoutManager);
            // With nested scrolling disabled, the grid does not scroll by itself and its parent
            // views handle the scroll.
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
