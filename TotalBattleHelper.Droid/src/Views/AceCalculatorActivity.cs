/*
 * Shows the SquadsKiller screen: a list bound to AceCalculatorViewModel in a recycler view, plus a
 * toolbar menu whose info item hands off to the view model. OnCreate has to set the content view
 * and find the toolbar before binding and SetToolbar, because SetToolbar reads the toolbar field.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class AceCalculatorActivity : BaseActivity<AceCalculatorViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        private MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ace_calculator_activity);
            // The toolbar field is assigned here because BaseActivity.SetToolbar passes it to
            // SetSupportActionBar and tints its icons; calling SetToolbar earlier would hand it a
            // null field.
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.SquadsKiller), true);
            OptimizeRecyclerView(recyclerView);
            // Nested scrolling is off, so the list does not take part in nested scrolling with an
            // enclosing scrolling parent.
            recyclerView.NestedScrollingEnabled = false;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.search, menu);
            // Only the first inflated menu item is tinted, with the fixed light yellow Rgb(254,
            // 246, 190) in SrcAtop mode.
            menu.GetItem(0).Icon.SetColorFilter(
                    new Android.Graphics.BlendModeColorFilter(Android.Graphics.Color.Rgb(254, 246, 190), Android.Graphics.BlendMode.SrcAtop));
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            switch (id)
            {
                case Resource.Id.menu_info:
                    ViewModel.ShowInfo();
                    break;
            }
            // Every item still goes to the base handler after the switch, where the Home item
            // becomes a back press.
            return base.OnOptionsItemSelected(item);
        }
    }
}
