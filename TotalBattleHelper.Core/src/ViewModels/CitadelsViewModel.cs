/*
 * Lists every citadel sorted by level and opens the details page for the one the user picks.
 * Initialize loads the list from Common.GetCitadels. SelectCitadelCommand stores the chosen
 * citadel in selectedCitadel and then calls TryShowAd. If no ad is shown, it calls Continue at
 * once. Continue navigates to CitadelDetailsViewModel with whatever selectedCitadel holds at the
 * time it is called.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CitadelsViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared between SelectCitadelCommand and Continue, because Continue takes no argument of
        /// its own.
        /// </summary>
        private CitadelModel                                  selectedCitadel;
        private IMvxAsyncCommand<CitadelModel>               _selectCitadelCommand;
        private MvxObservableCollection<CitadelModel>        _citadels;

        #region Constructors

        public CitadelsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Lifecycle

        public override async Task Initialize()
        {
            await base.Initialize();

            // OrderBy sorts in ascending order and is stable, so citadels of equal level keep the
            // order in which Common.GetCitadels returned them.
            Citadels = new MvxObservableCollection<CitadelModel>(Common.GetCitadels().OrderBy(x => x.Level));
        }

        #endregion

        #region Bindings

        public IMvxAsyncCommand<CitadelModel> SelectCitadelCommand
        {
            get => _selectCitadelCommand ?? (_selectCitadelCommand = new MvxAsyncCommand<CitadelModel>(async citadel =>
            {
                LogEvent(nameof(SelectCitadelCommand), "CITADEL_NAME", citadel.Name);

                await ProcessIsBusy(async () =>
                {
                    // This is stored before the ad check, so a later call to Continue still has
                    // the selection.
                    selectedCitadel = citadel;

                    // When TryShowAd returns true, nothing navigates here. The public Continue
                    // method is left to do the navigation.
                    if (!TryShowAd())
                    {
                        await Continue();
                    }
                });
            }));
        }

        public async Task Continue()
        {
            await NavigationService.Navigate<CitadelDetailsViewModel, CitadelModel>(selectedCitadel);
        }

        public MvxObservableCollection<CitadelModel> Citadels
        {
            get => _citadels;
            set => SetProperty(ref _citadels, value);
        }

        #endregion
    }
}
