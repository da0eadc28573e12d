/*
 * Settings screen commands, with the unlock purchase command inherited from UnlockAppViewModel.
 * Each command logs its name as an event and runs its work through ProcessIsBusy, handing it to
 * the helper, popup, billing or navigation services. Language change and ads personalization are
 * not handled here: they only raise events and leave the work to subscribers. Restoring a purchase
 * queries the store again and sets the shared unlocked flag only when the product is found.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Core.ViewModels
{
    public class SettingsViewModel : UnlockAppViewModel
    {
        private IMvxAsyncCommand _rateAppCommand;
        private IMvxAsyncCommand _privacyPolicyCommand;
        private IMvxAsyncCommand _aboutCommand;
        private IMvxAsyncCommand _contactCommand;
        private IMvxAsyncCommand _restorePurchaseCommand;
        private IMvxAsyncCommand _adsPersonalizationCommand;

        /// <summary>
        /// Raised with a null sender and empty args after the new language value is stored, so
        /// subscribers must read the setting themselves.
        /// </summary>
        public EventHandler EnglishLanguageChangeEvent { get; set; }
        /// <summary>
        /// Raised with a null sender when the ads personalization command runs. The command does
        /// nothing else, so without a subscriber it has no visible effect.
        /// </summary>
        public EventHandler AdsPersonalizationEvent { get; set; }

        public SettingsViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        public IMvxAsyncCommand RateAppCommand => _rateAppCommand ?? (_rateAppCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("RateAppCommand");
            await ProcessIsBusy(() =>
            {
                helperService.ShowMarket();
            });
        }));

        public IMvxAsyncCommand PrivacyPolicyCommand => _privacyPolicyCommand ?? (_privacyPolicyCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("PrivacyPolicyCommand");

            // The translated title is read when the command starts, before the busy wrapper runs.
            var parameters = new KeyValuePair<string, string>(Constants.PRIVACY_POLICY_URL, GetTranslation(Enums.LanguageKey.PrivacyPolicy));

            await ProcessIsBusy(async () =>
            {
                await NavigationService.Navigate<BrowserViewModel, KeyValuePair<string, string>>(parameters);
            });
        }));

        public IMvxAsyncCommand AboutCommand => _aboutCommand ?? (_aboutCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("AboutCommand");
            await ProcessIsBusy(() =>
            {
                // The message starts with a CR-LF, followed by the translated "Version" label, a
                // space and the helper's version name; the Close callback does nothing.
                popupService.ShowPopup(
                        GetTranslation(Enums.LanguageKey.AppName), "\r\n" + GetTranslation(Enums.LanguageKey.Version) + " " + helperService.VersionName, GetTranslation(Enums.LanguageKey.Close),
                        () => { return; });
            });
        }));

        public IMvxAsyncCommand ContactCommand => _contactCommand ?? (_contactCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("ContactCommand");
            await ProcessIsBusy(() =>
            {
                // Passes the configured contact address and the fixed "TotalBattleHelper" text to
                // the helper's mail sender.
                helperService.SendMail(Constants.CONTACT_MAIL, "TotalBattleHelper");
            });
        }));

        public IMvxAsyncCommand RestorePurchaseCommand => _restorePurchaseCommand ?? (_restorePurchaseCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("RestorePurchaseCommand");
            await ProcessIsBusy(async () =>
            {
                // Purchased unlocks the app. NotConnected shows the network error. Any other
                // result, including failures logged inside the billing service, shows the
                // not-restored toast and leaves the unlocked flag as it was.
                var result = await billingService.CheckIsPurchased();

                if (result == PurchaseResponse.Purchased)
                {
                    ShowToast(Enums.LanguageKey.PurchaseRestored, true);
                    SettingsService.IsUnlockedApp = true;
                }
                else if (result == PurchaseResponse.NotConnected)
                {
                    ShowToast(Enums.LanguageKey.NetworkConnectionError, false);
                }
                else
                {
                    ShowToast(Enums.LanguageKey.PurchaseNotRestored, true);
                }
            });
        }));

        public IMvxAsyncCommand AdsPersonalizationCommand => _adsPersonalizationCommand ?? (_adsPersonalizationCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("AdsPersonalizationCommand");
            await ProcessIsBusy(() =>
            {
                AdsPersonalizationEvent?.Invoke(null, EventArgs.Empty);
            });
        }));

        public bool IsEnglishLanguage
        {
            // Reads and writes the settings service directly with no backing field, and the setter
            // raises no property-changed notification of its own.
            get { return SettingsService.IsEnglishLanguage; }
            set
            {
                LogEvent("IsEnglishLanguage");
                SettingsService.IsEnglishLanguage = value;
                EnglishLanguageChangeEvent?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The language switch is offered only when the settings' default language code differs
        /// from "en".
        /// </summary>
        public bool IsEnglishLanguageVisible => SettingsService.DefaultLanguage != "en";

        /// <summary>
        /// Computed on each read, so setting IsUnlockedApp elsewhere does not notify bindings of
        /// this property.
        /// </summary>
        public bool IsAppUnlocked => SettingsService.IsUnlockedApp;
    }
}
