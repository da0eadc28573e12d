/*
 * Unlock screen whose single command buys the app through the billing service and records success
 * in settings. SettingsViewModel inherits from this class, so the same command is available there
 * too.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace TotalBattleHelper.Core.ViewModels
{
    public class UnlockAppViewModel : BaseViewModel
    {
        private IMvxAsyncCommand _unlockCommand;

        public UnlockAppViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        public IMvxAsyncCommand UnlockCommand => _unlockCommand ?? (_unlockCommand = new MvxAsyncCommand(async creature =>
        {
            LogEvent("UnlockCommand");
            await ProcessIsBusy(async () =>
            {
                // Purchased sets the shared unlocked flag and confirms with a toast. NotConnected
                // shows the network error. Any other outcome, such as an unacknowledged or failed
                // purchase, shows the payment-failed toast and leaves the flag untouched.
                var purchaseResponse = await billingService.PurchaseItem();
                if (purchaseResponse == Enums.PurchaseResponse.Purchased)
                {
                    ShowToast(Enums.LanguageKey.PurchasedInfo, true);
                    SettingsService.IsUnlockedApp = true;
                }
                else if (purchaseResponse == Enums.PurchaseResponse.NotConnected)
                {
                    ShowToast(Enums.LanguageKey.NetworkConnectionError, false);
                }
                else
                {
                    ShowToast(Enums.LanguageKey.PaymentFailed, true);
                }
            });
        }));
    }
}
