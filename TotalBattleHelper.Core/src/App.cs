/*
 * Sets up the MvvmCross application and picks the first screen. Initialize registers every
 * creatable type whose name ends in "Service" as a lazy singleton under its interfaces. It then
 * installs AppStart and registers the text provider with a culture chosen from the
 * English-language setting. At startup, AppStart sends the user to the privacy screen, the rules
 * info screen or the main screen, in that order of precedence.
 */
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Localization;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
            RegisterCustomAppStart<AppStart>();

            // An empty culture string leaves the provider on its default culture, while "en-GB"
            // forces English text.
            string language = SettingsService.IsEnglishLanguage ? "en-GB" : String.Empty;
            Mvx.IoCProvider.RegisterSingleton<IMvxTextProvider>(
                new MyResxTextProvider(
                    AppResources.ResourceManager,
                    language));
        }
    }

    public class AppStart : MvxAppStart
    {
        public AppStart(IMvxApplication application, IMvxNavigationService navigationService) : base(application, navigationService)
        {
        }

        /// <summary>
        /// Privacy consent is checked first, so a user who has not consented sees the privacy page
        /// even when the rules flag is set.
        /// </summary>
        protected override Task NavigateToFirstViewModel(object hint = null)
        {
            //  Show Privacy page
            if (!SettingsService.IsPrivacyConfirmed)
            {
                return NavigationService.Navigate<PrivacyViewModel>();
            }

            if (!Constants.IS_RULES_CONFIRMED)
            {
                return NavigationService.Navigate<TotalBattleInfoViewModel>();
            }

            return NavigationService.Navigate<MainViewModel>();
        }
    }
}
