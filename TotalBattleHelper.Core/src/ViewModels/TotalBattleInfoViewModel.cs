/*
 * Game-info screen shown after consent. Continue requires a connection, checks store ownership
 * again to set the unlocked flag, marks the rules as confirmed, and opens the main screen.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class TotalBattleInfoViewModel : BaseViewModel
    {
        private IMvxAsyncCommand _continueCommand;

        public TotalBattleInfoViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        public IMvxAsyncCommand ContinueCommand => _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("ContinueCommand");
            await ProcessIsBusy(async () =>
            {
                if (!helperService.IsConnected)
                {
                    ShowToast(Enums.LanguageKey.NetworkRequired, false);
                    return;
                }

                var purchase = await billingService.CheckIsPurchased();
                // The flag is overwritten on every Continue, so a NotConnected or failed check
                // leaves the app locked even if it was unlocked before.
                SettingsService.IsUnlockedApp = purchase == PurchaseResponse.Purchased;

                // This is set on Constants rather than through the settings service.
                Constants.IS_RULES_CONFIRMED = true;
                await NavigationService.Navigate<MainViewModel>();
            });
        }));
    }
}
