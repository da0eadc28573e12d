/*
 * Troops screen that shows units in a four-column grid. Its menu has a filter item that opens the
 * view model's filter options. An interstitial ad starts loading at creation, and its no-ad
 * fallback awaits ViewModel.Continue.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TroopsActivity : BaseActivity<TroopsViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        private MvxRecyclerView recyclerView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set before LoadInterstitialAd so the no-ad path of ShowAdEvent_Handler has something
            // to run; the async lambda is not awaited by its caller.
            AfterShowAdAction = async () =>
            {
                await ViewModel.Continue();
            };
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.troops_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.Troops), true);
            // Four spans per row; for example, 9 troops make rows of 4, 4 and 1.
            recyclerView.SetLayoutManager(new GridLayoutManager(this, 4));
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.filter, menu);
            // Only the first item of the filter menu is tinted light yellow.
            menu.GetItem(0).Icon.SetColorFilter(
                new Android.Graphics.BlendModeColorFilter(Android.Graphics.Color.Rgb(254, 246, 190), Android.Graphics.BlendMode.SrcAtop));
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            switch (id)
            {
                case Resource.Id.menu_filter_options:
                    ViewModel.ShowFilterOptions();
                    break;
            }
            // Every item still reaches the base handler, where Home becomes a back press.
            return base.OnOptionsItemSelected(item);
        }
    }
}
