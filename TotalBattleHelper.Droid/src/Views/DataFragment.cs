/*
 * Game Data tab of the main screen for DataViewModel; the two presentation attributes place it in
 * MainActivity's tab layout and view pager, one keyed by the host view model and one by the host
 * view. When its tab becomes visible it sets the translated GameData title and selects the
 * matching bottom navigation item.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Google.Android.Material.Navigation;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Register(nameof(DataFragment))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    public class DataFragment : BaseFragment<DataViewModel>
    {
        protected override int FragmentId => Resource.Layout.data_fragment;

        public override bool UserVisibleHint
        {
            get => base.UserVisibleHint;
            set
            {
                // The base value is stored first, then only a true value updates the host; hiding
                // the tab does nothing more. The host is cast to MainActivity, so any other host
                // would throw.
                base.UserVisibleHint = value;
                if (value)
                {
                    ((MainActivity)Activity).SetToolbar(GetTranslation(LanguageKey.GameData), false);
                    ((MainActivity)Activity).bottomNavigation.SelectedItemId = Resource.Id.action_data;
                }
            }
        }
    }
}
