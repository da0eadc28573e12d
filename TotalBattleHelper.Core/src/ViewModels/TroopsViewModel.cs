/*
 * Shows every troop unit and lets the user hide units by category through a checkbox popup, then
 * open a unit's page. Initialize loads all units into allTroops in their source order. The popup's
 * first callback copies the checkbox states into filterSettings and calls RefreshList, which
 * rebuilds the bound Troops collection from allTroops. Selecting a unit stores it in selectedUnit,
 * and Continue navigates with it to the unit view model.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class TroopsViewModel : BaseViewModel
    {
        /// <summary>
        /// Keeps the category flags between popup openings; the checkbox list is built from it.
        /// </summary>
        private readonly FilterSettings filterSettings = new FilterSettings();
        /// <summary>
        /// The unfiltered source list; no sorting is applied at any point.
        /// </summary>
        private List<UnitModel> allTroops;
        private UnitModel selectedUnit;
        private List<CheckBoxModel> filterOptions;
        private IMvxAsyncCommand<UnitModel> _selectUnitCommand;
        private MvxObservableCollection<UnitModel> _troops;

        public TroopsViewModel(
            ILoggerFactory logProvider,
            IMvxNavigationService navigationService
        ) : base(logProvider, navigationService)
        {
            // Built after the base constructor has run, because each label comes from
            // GetTranslation.
            filterOptions = GetDefaultFilterSettings();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            this.allTroops = Common.GetTroops().ToList();
            this.Troops = new MvxObservableCollection<UnitModel>(allTroops);
        }

        public void ShowFilterOptions()
        {
            this.LogEvent(nameof(ShowFilterOptions));

            popupService.ShowCheckBoxPopup(
                this.GetTranslation(LanguageKey.FilterOptions),
                filterOptions,
                () =>
                {
                    // Reads each flag by its UnitCategory Id; the list holds one item per Id for
                    // the five categories.
                    filterSettings.IsGuardsmenEnabled =  filterOptions.FirstOrDefault(x => x.Id == (int)UnitCategory.Guardsmen)
                        .IsChecked;
                    filterSettings.IsSpecialistsEnabled =  filterOptions.FirstOrDefault(x => x.Id == (int)UnitCategory.Specialist)
                        .IsChecked;
                    filterSettings.IsEngineerCorpsEnabled =  filterOptions.FirstOrDefault(x => x.Id == (int)UnitCategory.EngineerCorps)
                        .IsChecked;
                    filterSettings.IsMonstersEnabled =  filterOptions.FirstOrDefault(x => x.Id == (int)UnitCategory.Monsters)
                        .IsChecked;
                    filterSettings.IsMercenariesEnabled =  filterOptions.FirstOrDefault(x => x.Id == (int)UnitCategory.Mercenaries)
                        .IsChecked;

                    this.RefreshList();
                },
                () =>
                {
                    // Rebuilds the checkboxes from filterSettings, so changes made to the old
                    // items in the popup are not kept.
                    filterOptions = GetDefaultFilterSettings();
                });
        }

        private List<CheckBoxModel> GetDefaultFilterSettings()
        {
            var model = new List<CheckBoxModel>
                {
                    new CheckBoxModel((int)UnitCategory.Guardsmen, GetTranslation(LanguageKey.Guardsmen), filterSettings.IsGuardsmenEnabled),
                    new CheckBoxModel((int)UnitCategory.Specialist,    GetTranslation(LanguageKey.Specialists),    filterSettings.IsSpecialistsEnabled),
                    new CheckBoxModel((int)UnitCategory.EngineerCorps,       GetTranslation(LanguageKey.EngineerCorps),       filterSettings.IsEngineerCorpsEnabled),
                    new CheckBoxModel((int)UnitCategory.Monsters,   GetTranslation(LanguageKey.Monsters),   filterSettings.IsMonstersEnabled),
                    new CheckBoxModel((int)UnitCategory.Mercenaries,    GetTranslation(LanguageKey.Mercenaries),    filterSettings.IsMercenariesEnabled)
                };

            return model;
        }

        /// <summary>
        /// Starts from allTroops each time, so unchecking and then rechecking a category brings its
        /// units back.
        /// </summary>
        private void RefreshList()
        {
            var model = allTroops.AsEnumerable();

            if (!filterSettings.IsGuardsmenEnabled)
            {
                // A unit that is both a guardsman and a mercenary survives this step. For example,
                // with Guardsmen unchecked and Mercenaries checked it stays in the list; it is
                // removed only when Mercenaries is also unchecked.
                model = model.Where(x => !x.IsGuardsman || x.IsMercenary);
            }
            if (!filterSettings.IsSpecialistsEnabled)
            {
                // The same mercenary exception applies to specialists.
                model = model.Where(x => !x.IsSpecialist || x.IsMercenary);
            }
            if (!filterSettings.IsEngineerCorpsEnabled)
            {
                // Engineer corps and monster units are removed whatever their mercenary flag.
                model = model.Where(x => !x.IsEngineerCorps);
            }
            if (!filterSettings.IsMonstersEnabled)
            {
                model = model.Where(x => !x.IsMonster);
            }
            if (!filterSettings.IsMercenariesEnabled)
            {
                model = model.Where(x => !x.IsMercenary);
            }

            // Unlike the squad list, the filtered result is not stored in a field; only the bound
            // collection changes.
            this.Troops = new MvxObservableCollection<UnitModel>(model);
        }

        public IMvxAsyncCommand<UnitModel> SelectUnitCommand
        {
            get
            {
                // The command is created once on first access and cached.
                return _selectUnitCommand
                    ?? (_selectUnitCommand =
                        new MvxAsyncCommand<UnitModel>(async (unit) =>
                        {
                            this.LogEvent(nameof(SelectUnitCommand), "UNIT_NAME", unit.Name);

                            await ProcessIsBusy(async () =>
                                {
                                    // Stored for Continue, which reads the field. Navigation
                                    // happens here only when TryShowAd returns false.
                                    selectedUnit = unit;

                                    if (!TryShowAd())
                                    {
                                        await Continue();
                                    }

                                }, 50);
                        }));
            }
        }

        public async Task Continue()
        {
            // Passes null if no unit has been selected yet.
            await NavigationService.Navigate<UnitViewModel, UnitModel>(this.selectedUnit);
        }

        public MvxObservableCollection<UnitModel> Troops
        {
            get { return _troops; }
            set { SetProperty(ref _troops, value, nameof(Troops)); }
        }
    }
}
