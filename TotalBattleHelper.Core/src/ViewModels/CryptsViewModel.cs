/*
 * Lists crypts sorted by level, lets the user hide crypt types through a checkbox popup, and opens
 * the details of a chosen crypt. Initialize keeps the full sorted list in allCrypts. The four
 * checkboxes in filterOptions are linked by Id to the flags in filterSettings. When the popup's
 * first callback runs, it copies the checkbox states into filterSettings, and RefreshList then
 * rebuilds Crypts from allCrypts. Selection follows the same pattern as the citadel list: the
 * crypt is stored, TryShowAd is tried, and Continue navigates when no ad is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CryptsViewModel : BaseViewModel
    {
        /// <summary>
        /// The unfiltered list sorted by level. RefreshList always filters from this list, so a
        /// type that was hidden can be shown again later.
        /// </summary>
        private List<CryptModel>                                 allCrypts;
        private CryptModel                                       selectedCrypt;
        /// <summary>
        /// The checkbox models handed to the popup. The popup's callbacks read them or rebuild
        /// them.
        /// </summary>
        private List<CheckBoxModel>                              filterOptions;
        /// <summary>
        /// Holds the filter that is actually applied. Field initializers run before the constructor
        /// body, so this object already exists when the constructor builds filterOptions from it.
        /// </summary>
        private readonly FilterSettings                          filterSettings = new FilterSettings();
        private IMvxAsyncCommand<CryptModel>                    _selectCryptCommand;
        private MvxObservableCollection<CryptModel>             _crypts;

        #region Constructors

        public CryptsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            filterOptions = GetDefaultFilterSettings();
        }

        #endregion

        #region Lifecycle

        public override async Task Initialize()
        {
            await base.Initialize();

            allCrypts = Common.GetCrypts().OrderBy(x => x.Level).ToList();
            Crypts    = new MvxObservableCollection<CryptModel>(allCrypts);
        }

        #endregion

        #region Functions

        public void ShowFilterOptions()
        {
            LogEvent(nameof(ShowFilterOptions));

            // The first callback applies the checkbox states and refreshes the list. The second
            // rebuilds filterOptions from filterSettings, which sets the checkboxes back to the
            // filter currently applied.
            popupService.ShowCheckBoxPopup(GetTranslation(Enums.LanguageKey.FilterOptions), filterOptions, () =>
            {
                // Each lookup uses an Id from GetDefaultFilterSettings (1 to 4). If an Id were
                // missing, FirstOrDefault would return null and reading IsChecked would throw.
                filterSettings.IsCommonEnabled = filterOptions.FirstOrDefault(x => x.Id == 1).IsChecked;
                filterSettings.IsRareEnabled   = filterOptions.FirstOrDefault(x => x.Id == 2).IsChecked;
                filterSettings.IsEpicEnabled   = filterOptions.FirstOrDefault(x => x.Id == 3).IsChecked;
                filterSettings.IsArenaEnabled  = filterOptions.FirstOrDefault(x => x.Id == 4).IsChecked;

                RefreshList();
            }, () =>
            {
                filterOptions = GetDefaultFilterSettings();
            });
        }

        /// <summary>
        /// The Ids 1 to 4 are the only link to the lookups in ShowFilterOptions, so the two places
        /// must stay in step. Each checkbox starts checked or unchecked to match the current
        /// filterSettings flag.
        /// </summary>
        private List<CheckBoxModel> GetDefaultFilterSettings()
        {
            return new List<CheckBoxModel>
            {
                new CheckBoxModel(1, GetTranslation(Enums.LanguageKey.Common), filterSettings.IsCommonEnabled),
                new CheckBoxModel(2, GetTranslation(Enums.LanguageKey.Rare), filterSettings.IsRareEnabled),
                new CheckBoxModel(3, GetTranslation(Enums.LanguageKey.Epic), filterSettings.IsEpicEnabled),
                new CheckBoxModel(4, GetTranslation(Enums.LanguageKey.Arena), filterSettings.IsArenaEnabled)
            };
        }

        /// <summary>
        /// Starts from every crypt and removes each type whose flag is off. With Rare and Arena
        /// off, only Common and Epic crypts remain, still in level order. Crypts of any other type
        /// always stay.
        /// </summary>
        private void RefreshList()
        {
            var filteredList = allCrypts.AsEnumerable();

            if (!filterSettings.IsCommonEnabled)
            {
                filteredList = filteredList.Where(x => x.CryptType != Enums.CryptType.Common);
            }

            if (!filterSettings.IsRareEnabled)
            {
                filteredList = filteredList.Where(x => x.CryptType != Enums.CryptType.Rare);
            }

            if (!filterSettings.IsEpicEnabled)
            {
                filteredList = filteredList.Where(x => x.CryptType != Enums.CryptType.Epic);
            }

            if (!filterSettings.IsArenaEnabled)
            {
                filteredList = filteredList.Where(x => x.CryptType != Enums.CryptType.Arena);
            }

            // The Where filters are deferred and only run here, when the new collection is built.
            // Assigning the property notifies the bound view.
            Crypts = new MvxObservableCollection<CryptModel>(filteredList);
        }

        #endregion

        #region Bindings

        public IMvxAsyncCommand<CryptModel> SelectCryptCommand
        {
            get => _selectCryptCommand ?? (_selectCryptCommand = new MvxAsyncCommand<CryptModel>(async crypt =>
            {
                await ProcessIsBusy(async () =>
                {
                    // Unlike the citadel list, the event is logged inside ProcessIsBusy.
                    LogEvent(nameof(SelectCryptCommand), "CRYPT_NAME", crypt.Name);

                    // Stored before the ad check so that Continue can still read it later.
                    selectedCrypt = crypt;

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
            await NavigationService.Navigate<CryptDetailsViewModel, CryptModel>(selectedCrypt);
        }

        public MvxObservableCollection<CryptModel> Crypts
        {
            get => _crypts;
            set => SetProperty(ref _crypts, value);
        }

        #endregion
    }
}
