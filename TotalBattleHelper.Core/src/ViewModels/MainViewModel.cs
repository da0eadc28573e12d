/*
 * Drives the main screen. One async command opens the calculator, data and settings screens
 * together, and adds the unlock screen only while the app is still locked. A connection-error
 * popup shows itself again from its button callback until the helper service reports a connection.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }

        public MainViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand(ShowInitialViewModels);
        }

        /// <summary>
        /// Recursive through the popup callback: each press of Continue checks connectivity again,
        /// and if still offline it opens a new popup.
        /// </summary>
        public void ShowConnectionErrorPopup()
        {
            popupService.ShowPopup(
                GetTranslation(Enums.LanguageKey.NetworkConnectionError), GetTranslation(Enums.LanguageKey.NetworkRequired), GetTranslation(Enums.LanguageKey.Continue),
                () =>
                {
                    if (!helperService.IsConnected)
                    {
                        ShowConnectionErrorPopup();
                    }
                });
        }

        private Task ShowInitialViewModels()
        {
            var viewModelTasks = new List<Task>();

            viewModelTasks.Add(NavigationService.Navigate<CalculatorsViewModel>());
            viewModelTasks.Add(NavigationService.Navigate<DataViewModel>());

            if (!SettingsService.IsUnlockedApp)
            {
                viewModelTasks.Add(NavigationService.Navigate<UnlockAppViewModel>());
            }

            viewModelTasks.Add(NavigationService.Navigate<SettingsViewModel>());

            // All navigations start at once. The returned task completes when every one has
            // finished, and faults if any of them faults.
            return Task.WhenAll(viewModelTasks);
        }
    }
}
