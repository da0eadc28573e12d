/*
 * Shows citadel details, with its recycler view laid out as a four-column grid under a translated
 * toolbar title.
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
    public class CitadelDetailsActivity : BaseActivity<CitadelDetailsViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.citadel_details_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // Binding runs after SetContentView so the BindView field can find recyclerView in the
            // inflated layout.
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.CitadelDetails), true);

            GridLayoutManager layoutManager = new GridLayoutManager(this, 4);
            recyclerView.SetLayoutManager(layoutManager);
            // Nested scrolling is turned off so the grid does not run its own nested scroll and
            // scrolling is left to its parent views.
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
