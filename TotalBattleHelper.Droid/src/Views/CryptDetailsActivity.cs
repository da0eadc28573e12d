/*
 * Shows crypt details, with its recycler view arranged as a four-column grid below a toolbar
 * titled from the translation for CryptDetails.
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
    public class CryptDetailsActivity : BaseActivity<CryptDetailsViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.crypt_details_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // Cheeseknife needs the layout inflated first, or the recyclerView field would stay
            // unbound.
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.CryptDetails), true);

            GridLayoutManager layoutManager = new GridLayoutManager(this, 4);
            recyclerView.SetLayoutManager(layoutManager);
            // Turning off nested scrolling stops the grid from scrolling independently, leaving
            // scroll handling to the views around it.
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
