/*
 * Research list screen titled with the view model's own Title, showing its items in a recycler
 * view, with a back arrow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ResearchActivity : BaseActivity<TotalBattleHelper.Core.ViewModels.ResearchViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        private MvxRecyclerView recyclerView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.research_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(ViewModel.Title, true);
            // Gets the fixed-size and 20-view cache settings from BaseActivity, then nested
            // scrolling is turned off, the same as on the other list screens.
            OptimizeRecyclerView(recyclerView);
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
