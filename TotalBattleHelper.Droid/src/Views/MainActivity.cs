/*
 * Main tabbed screen: a view pager driven by a bottom navigation bar, with a banner ad,
 * connectivity monitoring and a rating prompt. On creation it subscribes to connectivity and
 * AdsService events, starts the consent flow, and on a fresh start, or when
 * Constants.SHOW_SETTINGS is set, asks the view model to show its initial tab view models. The
 * banner loads only after SetAdsEvent finds the device online, the consent status known and the
 * app locked. That leads to MobileAds.Initialize, whose completion callback loads the banner.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Gms.Ads.Initialization;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.ViewPager.Widget;
using CheeseBind;
using Com.Google.Ads.Consent;
using Google.Android.Material.BottomNavigation;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Plugin.Connectivity;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;
using TotalBattleHelper.Droid.Listeners;

namespace TotalBattleHelper.Droid.Views
{
    [MvxActivityPresentationAttribute]
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,
      LaunchMode = LaunchMode.SingleTop,
      WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : BaseActivity<MainViewModel>, BottomNavigationView.IOnNavigationItemSelectedListener, IOnInitializationCompleteListener
    {
        [BindView(Resource.Id.viewPager)]
        private ViewPager viewPager;
        [BindView(Resource.Id.coordinatorLayout)]
        public CoordinatorLayout coordinatorLayout;
        [BindView(Resource.Id.bottomNavigation)]
        public BottomNavigationView bottomNavigation;
        [BindView(Resource.Id.banner)]
        private AdView banner;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            // Back on this screen needs two presses within two seconds, handled by BaseActivity.
            DoubleClickToBack = true;
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            // Subscription comes before InitConsent, so the handler is already in place whenever
            // AdsService raises SetAdsEvent.
            AdsService.SetAdsEvent += SetAdsEvent_Handler;
            AdsService.InitConsent();
            InitAuditApp();
            // bundle is null on a fresh start and non-null when the activity is re-created;
            // SHOW_SETTINGS forces the initial views once and is then reset to false.
            if (bundle == null || Constants.SHOW_SETTINGS)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute();
                Constants.SHOW_SETTINGS = false;
            }

            if (SettingsService.IsUnlockedApp)
            {
                bottomNavigation.Menu.Clear();
                bottomNavigation.InflateMenu(Resource.Menu.unlocked_navigation);
                // The limit is one lower when unlocked, matching the settings page moving from
                // index 3 to index 2 in OnNavigationItemSelected.
                viewPager.OffscreenPageLimit = 3;
            }
            else
            {
                viewPager.OffscreenPageLimit = 4;
            }
            // The listener is set after any menu swap, so it serves whichever menu is in place.
            bottomNavigation.SetOnNavigationItemSelectedListener(this);
        }

        protected override void OnDestroy()
        {
            CrossConnectivity.Current.ConnectivityChanged -= Current_ConnectivityChanged;
            AdsService.SetAdsEvent -= SetAdsEvent_Handler;
            base.OnDestroy();
        }

        private void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // Only losing the connection shows a popup; regaining it does nothing here.
            if (!e.IsConnected)
            {
                ViewModel.ShowConnectionErrorPopup();
            }
        }

        /// <summary>
        /// Menu ids map to pager positions without smooth scrolling; settings is page 3, or page 2
        /// when the app is unlocked, so both menus must keep these positions in step with the
        /// pager.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            switch (menuItem.ItemId)
            {
                case Resource.Id.calculatorsButton:
                    viewPager.SetCurrentItem(0, false);
                    break;
                case Resource.Id.action_data:
                    viewPager.SetCurrentItem(1, false);
                    break;
                case Resource.Id.action_unlock:
                    viewPager.SetCurrentItem(2, false);
                    break;
                case Resource.Id.action_settings:
                    viewPager.SetCurrentItem(SettingsService.IsUnlockedApp ? 2 : 3, false);
                    break;
            }
            // Returning true for every id marks the tapped item as selected.
            return true;
        }

        private void SetAdsEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.LogEvent("SetAdsEvent_Handler");
            // Offline, the ad SDK is not initialized; only a later SetAdsEvent tries again.
            if (!ViewModel.helperService.IsConnected)
            {
                return;
            }
            // An Unknown consent status blocks initialization, and so does an unlocked app.
            if (AdsService.ConsentInformation.ConsentStatus != ConsentStatus.Unknown && !SettingsService.IsUnlockedApp)
            {
                // This activity is also the completion listener, so OnInitializationComplete runs
                // next.
                MobileAds.Initialize(this, this);
            }
        }

        public void OnInitializationComplete(IInitializationStatus p0)
        {
            // The listener is attached before LoadAd so it receives the result of this load.
            banner.AdListener = new BannerAdListener(this, banner);
            banner.LoadAd(AdsService.GetAdRequest());
        }

        private void InitAuditApp()
        {
            // All four prompt texts are localized before Run is called with this activity.
            AuditApp.Android.AndroidPlaystoreAudit.Instance.PromptTitle = ViewModel.GetTranslation(LanguageKey.DoYouLikeOurApp);
            AuditApp.Android.AndroidPlaystoreAudit.Instance.ReviewAppStoreButtonText = ViewModel.GetTranslation(LanguageKey.ReviewApp);
            AuditApp.Android.AndroidPlaystoreAudit.Instance.RemindLaterButtonText = ViewModel.GetTranslation(LanguageKey.RemindMeLater);
            AuditApp.Android.AndroidPlaystoreAudit.Instance.DontRemindButtonText = ViewModel.GetTranslation(LanguageKey.DontRemindMe);
            AuditApp.Android.AndroidPlaystoreAudit.Instance.Run(this);
        }
    }
}
