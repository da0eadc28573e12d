/*
 * Shows the monster squad list with an interstitial ad whose after-ad action awaits
 * ViewModel.Continue, plus a toolbar menu for search, sort and filter. Every change to the search
 * text is passed to ViewModel.SearchItems. The sort and filter items call ShowSortOptions and
 * ShowFilterOptions. The search field's text, hint and icons are tinted with RGB 254, 246, 190.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SquadsActivity : BaseActivity<SquadsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            AfterShowAdAction = new Action(async () => {
                await ViewModel.Continue();
            });
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.squads_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.MonsterSquads), true);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.squads_menu, menu);

            var item = menu.FindItem(Resource.Id.actionSearch);
            // The action view arrives as a Java object, so JavaCast is needed to reach the
            // AndroidX SearchView and its events.
            var searchView = item.ActionView.JavaCast<SearchView>();
            searchView.QueryTextChange += SearchView_QueryTextChange;
            // These are the SearchView's internal child ids; each lookup is null-checked, so a
            // missing view is simply left uncoloured.
            var searchTextView = (Android.Widget.EditText)searchView.FindViewById(Resource.Id.search_src_text);
            if (searchTextView !=null)
            {
                // Text and hint get the same colour, so the hint differs from typed text only in
                // content.
                searchTextView.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Rgb(254, 246, 190)));
                searchTextView.SetHintTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Rgb(254, 246, 190)));
            }
            
            var searchIcon = (Android.Widget.ImageView)searchView.FindViewById(Resource.Id.search_mag_icon);
            if (searchIcon != null)
            {
                searchIcon.SetColorFilter(Android.Graphics.Color.Rgb(254, 246, 190), Android.Graphics.PorterDuff.Mode.SrcAtop);
            }

            var closeIcon = (Android.Widget.ImageView)searchView.FindViewById(Resource.Id.search_close_btn);
            if (closeIcon != null)
            {
                closeIcon.SetColorFilter(Android.Graphics.Color.Rgb(254, 246, 190), Android.Graphics.PorterDuff.Mode.SrcAtop);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.actionSort:
                    ViewModel.ShowSortOptions();
                    break;
                case Resource.Id.actionFilter:
                    ViewModel.ShowFilterOptions();
                    break;
                default:
                    break;
            }

            // Every item, including sort and filter, still goes to the base handler, and its
            // result is returned.
            return base.OnOptionsItemSelected(item);
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // Fires on each keystroke and when the field is cleared, so the view model filters on
            // every change.
            ViewModel.SearchItems(e.NewText);
        }
    }
}
