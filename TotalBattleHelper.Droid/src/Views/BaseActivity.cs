/*
 * Shared base for the app's MvvmCross activities. It ties each screen to its view model's ad and
 * logging events, applies the stored language to the resources, and marks the window Secure. It
 * also offers toolbar, keyboard, list and double-back helpers. Subclasses assign toolbar before
 * calling SetToolbar. Interstitial ads move through shared state: LoadInterstitialAd starts a load
 * guarded by IsAdLoading and interstitialAd, a view model raises ShowAdEvent, and the handler
 * either shows the loaded ad or runs AfterShowAdAction directly.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Views;
using Plugin.CurrentActivity;
using Serilog;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;
using TotalBattleHelper.Droid.Common;
using TotalBattleHelper.Droid.Listeners;
using TotalBattleHelper.Droid.Services;
using Java.Util;
using BlendMode = Android.Graphics.BlendMode;
using Color = Android.Graphics.Color;

namespace TotalBattleHelper.Droid.Views
{
    public abstract class BaseActivity<T> : MvxActivity<T> where T : class, MvvmCross.ViewModels.IMvxViewModel
    {
        private bool _doubleBackToExitPressedOnce;

        /// <summary>
        /// Null when the view model does not derive from BaseViewModel; OnCreate, OnDestroy,
        /// SetToolbar and the handlers dereference it without a check, so each subclass's view
        /// model must derive from it.
        /// </summary>
        public BaseViewModel BaseViewModel => ViewModel as BaseViewModel;
        /// <summary>
        /// While this is null, LoadInterstitialAd may start a load and ShowAdEvent_Handler falls
        /// through to AfterShowAdAction.
        /// </summary>
        public Android.Gms.Ads.Interstitial.InterstitialAd interstitialAd;
        public bool DoubleClickToBack { get; set; }
        public AndroidX.AppCompat.Widget.Toolbar toolbar;
        /// <summary>
        /// Set true when a load starts, which keeps LoadInterstitialAd from starting a second one.
        /// </summary>
        public bool IsAdLoading { get; set; }
        /// <summary>
        /// Runs in place of the ad when none is loaded; the ad-using subclasses assign it before
        /// calling LoadInterstitialAd.
        /// </summary>
        public System.Action AfterShowAdAction { get; set; }

        private AdsService<T> _adsService;
        /// <summary>
        /// Created lazily on first use with this activity, then reused for the rest of the
        /// activity's life.
        /// </summary>
        public AdsService<T> AdsService
        {
            get
            {
                if (_adsService == null)
                {
                    _adsService = new AdsService<T>(this);
                }
                return _adsService;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);
            // The Secure flag keeps the window's content out of screenshots and the recent-apps
            // preview.
            Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
            // Language is applied here, before a subclass calls SetContentView, so layouts
            // inflated afterwards use the chosen locale.
            UpdateLanguage();
            // Subscribed here and removed in OnDestroy, so a destroyed activity no longer reacts
            // to ad requests.
            BaseViewModel.ShowAdEvent += ShowAdEvent_Handler;
            BaseViewModel.LogEvent("OnCreate");
        }

        protected override void OnDestroy()
        {
            BaseViewModel.ShowAdEvent -= ShowAdEvent_Handler;
            BaseViewModel.LogEvent("OnDestroy");
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            // The toolbar's up arrow arrives as Home and is turned into a back press, so it gets
            // the same double-back handling.
            if (id == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            BaseViewModel.LogEvent("OnBackPressed");
            if (DoubleClickToBack)
            {
                DoubleClickToClose();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public void LoadInterstitialAd()
        {
            // Each condition alone blocks the request: an ad already held, a load in progress, or
            // an unlocked app.
            if (interstitialAd == null && !IsAdLoading && !SettingsService.IsUnlockedApp)
            {
                IsAdLoading = true;
                Common.InterstitialAd.Load(this, "YOUR_INTERSTITIAL_AD_UNIT_ID", AdsService.GetAdRequest(), new CustomInterstitialAdLoadCallback<T>(this));
            }
        }

        public void SetToolbar(string title, bool isArrowVisible = false)
        {
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(isArrowVisible);
            Android.Graphics.Color filterColor = new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.appColor));
            // BlendModeColorFilter exists only from API 29 (Q); older versions use the PorterDuff
            // overload with the same SrcAtop mode.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                toolbar.NavigationIcon?.SetColorFilter(
                    new BlendModeColorFilter(filterColor, BlendMode.SrcAtop));
                toolbar.OverflowIcon?.SetColorFilter(
                    new BlendModeColorFilter(filterColor, BlendMode.SrcAtop));
            }
            else
            {
                toolbar.NavigationIcon?.SetColorFilter(filterColor, PorterDuff.Mode.SrcAtop);
                toolbar.OverflowIcon?.SetColorFilter(filterColor, PorterDuff.Mode.SrcAtop);
            }
            // The action bar's own title is hidden, and the title is stored on the view model
            // instead.
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            BaseViewModel.Title = title;
        }

        public void UpdateLanguage()
        {
            // English when that setting is on; otherwise the stored DefaultLanguage code, e.g.
            // "de" gives new Locale("de").
            Locale locale = SettingsService.IsEnglishLanguage ? Locale.English : new Locale(SettingsService.DefaultLanguage);
            Resources resources = Resources;
            Android.Content.Res.Configuration configuration = resources.Configuration;
            // SetLocale was added in API 17 (JellyBeanMr1); earlier versions take the Locale
            // field.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                configuration.SetLocale(locale);
            }
            else
            {
                configuration.Locale = locale;
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                // On API 24+ a configuration context is also created from the same configuration;
                // the change that affects this activity's resources comes from UpdateConfiguration
                // below.
                CreateConfigurationContext(configuration);
            }

            resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
        }

        public void HideSoftKeyboard()
        {
            // With no focused view there is no window token to hide the keyboard for, so nothing
            // happens.
            if (CurrentFocus == null)
            {
                return;
            }
            InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            CurrentFocus.ClearFocus();
        }

        protected void OptimizeRecyclerView(AndroidX.RecyclerView.Widget.RecyclerView recyclerView)
        {
            // Fixed size lets the list skip a relayout when adapter changes leave its size the
            // same, and up to 20 off-screen item views are kept for reuse without rebinding.
            recyclerView.HasFixedSize = true;
            recyclerView.SetItemViewCacheSize(20);
        }

        protected string GetTranslation(LanguageKey languageKey)
        {
            return BaseViewModel.GetTranslation(languageKey);
        }

        private void DoubleClickToClose()
        {
            // A second press while the flag is still set closes the activity.
            if (_doubleBackToExitPressedOnce)
            {
                Finish();
                return;
            }

            _doubleBackToExitPressedOnce = true;
            BaseViewModel.ShowToast(LanguageKey.ClickAgainToExit);
            // The flag resets on a thread-pool thread after 2000 ms. For example, presses at 0 s
            // and 1.5 s finish the activity, while at 0 s and 2.5 s the second press only shows
            // the toast again.
            Task.Run(async () =>
            {
                await Task.Delay(2000);
                _doubleBackToExitPressedOnce = false;
            });
        }

        private void ShowAdEvent_Handler(object sender, EventArgs e)
        {
            // Marshalled to the UI thread because showing the ad and running AfterShowAdAction
            // touch the UI; any exception is logged through the analytics service and not
            // rethrown.
            RunOnUiThread(() =>
            {
                try
                {
                    BaseViewModel.LogEvent("ShowAdEvent_Handler");
                    if (interstitialAd != null)
                    {
                        // The content callback gets this activity and is attached before Show, so
                        // it is in place for the ad's full-screen events.
                        interstitialAd.FullScreenContentCallback = new InterstitialAdContentCallback<T>(this);
                        interstitialAd.Show(this);
                    }
                    else
                    {
                        AfterShowAdAction?.Invoke();
                    }
                }
                catch (System.Exception ex)
                {
                    BaseViewModel.analyticsService.LogError(ex.Message);
                }
            });
        }
    }
}
