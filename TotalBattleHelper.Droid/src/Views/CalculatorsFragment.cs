/*
 * Calculators tab inside MainActivity's view pager. When its view is created or it becomes the
 * visible page, it sets the translated toolbar title, and on becoming visible it also selects the
 * matching bottom-navigation item. It casts Activity to MainActivity, so it assumes that host.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using CheeseBind;
using Google.Android.Material.BottomNavigation;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    /// <summary>
    /// The same tab layout and pager are registered twice: once for hosting by MainViewModel and
    /// once for hosting by MainActivity.
    /// </summary>
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    [Register("CalculatorsFragment")]
    public class CalculatorsFragment : BaseFragment<CalculatorsViewModel>
    {
        protected override int FragmentId => Resource.Layout.calculators_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            (Activity as MainActivity).SetToolbar(GetTranslation(LanguageKey.Calculators));
            base.OnViewCreated(view, savedInstanceState);
        }

        public override bool UserVisibleHint
        {
            get { return base.UserVisibleHint; }
            set
            {
                base.UserVisibleHint = value;
                // The Activity check skips the update when the hint arrives before the fragment is
                // attached.
                if (value && Activity != null)
                {
                    (Activity as MainActivity).SetToolbar(GetTranslation(LanguageKey.Calculators));
                    (Activity as MainActivity).bottomNavigation.SelectedItemId = Resource.Id.calculatorsButton;
                }
            }
        }
    }
}
