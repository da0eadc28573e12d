/*
 * Menu screen model offering four navigation commands, each leading to a separate list screen.
 * Each command is built on the first read of its property and cached in a backing field, so every
 * binding gets one shared instance. Running a command logs its name and then performs the
 * navigation inside ProcessIsBusy from the base class.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Microsoft.Extensions.Logging;

namespace TotalBattleHelper.Core.ViewModels
{
    public class DataViewModel : BaseViewModel
    {
        #region Backing fields

        /// <summary>
        /// Each field stays null until its property is first read; the property getter then fills
        /// it.
        /// </summary>
        private IMvxAsyncCommand _showCitadelsCommand;
        private IMvxAsyncCommand _showCryptsCommand;
        private IMvxAsyncCommand _showSquadsCommand;
        private IMvxAsyncCommand _showTroopsCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Both services are only passed on; the commands below use NavigationService from the base
        /// class.
        /// </summary>
        public DataViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand ShowCitadelsCommand
        {
            get
            {
                // The ?? check with assignment creates the command once; later reads return the
                // same object, so bound views do not get a new command each time.
                return _showCitadelsCommand ??
                    (_showCitadelsCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ShowCitadelsCommand");
                        // Navigation is awaited inside ProcessIsBusy, so the busy handling from
                        // the base class spans the whole navigation; the other three commands
                        // follow the same pattern.
                        await ProcessIsBusy(async () =>
                        {
                            await NavigationService.Navigate<CitadelsViewModel>();
                        });
                    }));
            }
        }

        public IMvxAsyncCommand ShowCryptsCommand
        {
            get
            {
                return _showCryptsCommand ??
                    (_showCryptsCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ShowCryptsCommand");
                        await ProcessIsBusy(async () =>
                        {
                            await NavigationService.Navigate<CryptsViewModel>();
                        });
                    }));
            }
        }

        public IMvxAsyncCommand ShowSquadsCommand
        {
            get
            {
                return _showSquadsCommand ??
                    (_showSquadsCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ShowSquadsCommand");
                        await ProcessIsBusy(async () =>
                        {
                            await NavigationService.Navigate<SquadsViewModel>();
                        });
                    }));
            }
        }

        public IMvxAsyncCommand ShowTroopsCommand
        {
            get
            {
                return _showTroopsCommand ??
                    (_showTroopsCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ShowTroopsCommand");
                        await ProcessIsBusy(async () =>
                        {
                            await NavigationService.Navigate<TroopsViewModel>();
                        });
                    }));
            }
        }

        #endregion
    }
}
