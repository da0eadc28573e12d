/*
 * Launcher splash screen that starts MvvmCross with Setup and App; its constructor records the
 * device language as the default language when needed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Platforms.Android.Views;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.ViewModels;
using Xamarin.Essentials;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(Theme = "@style/SplashScreenTheme", MainLauncher = true, Icon = "@mipmap/ic_launcher", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity<Setup, App>
    {
        public SplashScreen()
          : base(Resource.Layout.splash_screen)
        {
            // && binds tighter than ||, so the stored language is replaced when it is empty, or
            // when it differs from the device language and the device language is not "en". For
            // example, stored "de" with device "fr" becomes "fr", while stored "de" with device
            // "en" stays "de".
            if (string.IsNullOrEmpty(SettingsService.DefaultLanguage) || !string.IsNullOrEmpty(SettingsService.DefaultLanguage) && SettingsService.DefaultLanguage != Java.Util.Locale.Default.Language && Java.Util.Locale.Default.Language != "en")
            {
                SettingsService.DefaultLanguage = Java.Util.Locale.Default.Language;
            }
        }
    }
}
