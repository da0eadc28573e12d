/*
 * Consent screen shown before the game-info screen. The user must tick the privacy checkbox before
 * Continue records consent in settings and moves on. A handler on the navigation service's
 * DidNavigate event closes this screen once the info screen has been navigated to. The handler is
 * attached when the view is created and detached when it is destroyed.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using System.Collections.Generic;

namespace TotalBattleHelper.Core.ViewModels
{
    public class PrivacyViewModel : BaseViewModel
    {
        private IMvxAsyncCommand _continueCommand;
        private IMvxAsyncCommand _showPrivacyPolicyCommand;

        private bool _isPrivacyPolicyConfirmed;

        public PrivacyViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            // The navigation service is shared, so the matching unsubscribe in ViewDestroy stops
            // it from calling this instance after the view is gone.
            NavigationService.DidNavigate += NavigationService_DidNavigate;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            NavigationService.DidNavigate -= NavigationService_DidNavigate;
            base.ViewDestroy(viewFinishing);
        }

        private void NavigationService_DidNavigate(object sender, IMvxNavigateEventArgs e)
        {
            // Any navigation to TotalBattleInfoViewModel closes this screen, whichever screen
            // started that navigation.
            if (e.ViewModel is TotalBattleInfoViewModel)
            {
                NavigationService.Close(this);
            }
        }

        public IMvxAsyncCommand ContinueCommand => _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("ContinueCommand");
            await ProcessIsBusy(async () =>
            {
                // If the box is not ticked, the command shows a toast and leaves the consent flag
                // unset.
                if (!IsPrivacyPolicyConfirmed)
                {
                    ShowToast(Enums.LanguageKey.ConsentContinueInfo, false);
                    return;
                }

                // The flag is saved before navigating, so consent is stored even if the navigation
                // that follows fails.
                SettingsService.IsPrivacyConfirmed = true;
                await NavigationService.Navigate<TotalBattleInfoViewModel>();
            });
        }));

        public IMvxAsyncCommand ShowPrivacyPolicyCommand => _showPrivacyPolicyCommand ?? (_showPrivacyPolicyCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent("ShowPrivacyPolicyCommand");
            await ProcessIsBusy(async () =>
            {
                // The pair gives the browser screen the policy URL as its key and the translated
                // page title as its value.
                var parameters = new KeyValuePair<string, string>(Constants.PRIVACY_POLICY_URL, GetTranslation(Enums.LanguageKey.PrivacyPolicy));
                await NavigationService.Navigate<BrowserViewModel, KeyValuePair<string, string>>(parameters);
            });
        }));

        public bool IsPrivacyPolicyConfirmed
        {
            get => _isPrivacyPolicyConfirmed;
            set => SetProperty(ref _isPrivacyPolicyConfirmed, value);
        }
    }
}
