/*
 * Settings tab of the main screen for SettingsViewModel; it subscribes to two view model events
 * for the fragment's lifetime and reacts with platform work. An ads-personalization event asks the
 * host's ads service to load a consent form. An English-language change publishes the new locale
 * tag, sets Constants.SHOW_SETTINGS and recreates the activity. When the tab becomes visible, it
 * sets the Settings title and selects its bottom navigation item.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Google.Android.Material.Navigation;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;
using Constants = TotalBattleHelper.Core.Constants;

namespace TotalBattleHelper.Droid.Views
{
    [Register(nameof(SettingsFragment))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabLayout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    public class SettingsFragment : BaseFragment<SettingsViewModel>
    {
        protected override int FragmentId => Resource.Layout.settings_fragment;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Subscribed in OnCreate and removed in OnDestroy, so the view model stops referencing
            // this fragment once it is destroyed and each instance adds only one handler per
            // event.
            ViewModel.AdsPersonalizationEvent += AdsPersonalizationEvent_Handler;
            ViewModel.EnglishLanguageChangeEvent += EnglishLanguageChangeEvent_Handler;
        }

        public override void OnDestroy()
        {
            ViewModel.AdsPersonalizationEvent -= AdsPersonalizationEvent_Handler;
            ViewModel.EnglishLanguageChangeEvent -= EnglishLanguageChangeEvent_Handler;
            base.OnDestroy();
        }

        public override bool UserVisibleHint
        {
            get => base.UserVisibleHint;
            set
            {
                base.UserVisibleHint = value;
                if (value)
                {
                    ((MainActivity)Activity).SetToolbar(GetTranslation(LanguageKey.Settings), false);
                    ((MainActivity)Activity).bottomNavigation.SelectedItemId = Resource.Id.action_settings;
                }
            }
        }

        /// <summary>
        /// Casts the host with as, so a host other than MainActivity gives null and the call throws
        /// NullReferenceException.
        /// </summary>
        private void AdsPersonalizationEvent_Handler(object sender, EventArgs e)
        {
            (Activity as MainActivity).AdsService.LoadConsentForm();
        }

        private void EnglishLanguageChangeEvent_Handler(object sender, EventArgs e)
        {
            // English is used when IsEnglishLanguage is true; otherwise a Locale is built from
            // DefaultLanguage, and ToLanguageTag gives its tag, for example "en".
            var newLocale = SettingsService.IsEnglishLanguage ? Java.Util.Locale.English : new Java.Util.Locale(SettingsService.DefaultLanguage);

            ViewModel.messenger.Publish(new LanguageChangedMessage(this, newLocale.ToLanguageTag()));

            // The flag is set before Recreate, so it is already in place when the activity is
            // created again.
            Constants.SHOW_SETTINGS = true;
            // Recreate rebuilds the activity and its fragments, so views are created again after
            // the language message is published.
            Activity.Recreate();
        }
    }
}
