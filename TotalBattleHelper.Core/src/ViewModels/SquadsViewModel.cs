/*
 * Shows a list of squads that the user can filter by race and rarity, sort by level or name,
 * search by name, and open in a details page. Initialize loads every squad once, sorted by level,
 * into allSquads. The filter and sort popups write the user's choices into filterSettings and
 * sortBy, and RefreshList rebuilds filteredSquads and the bound Squads collection from allSquads.
 * SearchItems then narrows filteredSquads without changing it. Selecting a squad stores it in
 * selectedSquad, and Continue navigates with it to the details view model.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class SquadsViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the checkbox state between popup openings; GetDefaultFilterSettings builds the
        /// checkbox list from it and RefreshList reads it.
        /// </summary>
        private readonly FilterSettings filterSettings = new FilterSettings();
        /// <summary>
        /// The full list, sorted by level and never filtered; every RefreshList starts again from
        /// here.
        /// </summary>
        private List<SquadModel> allSquads;
        /// <summary>
        /// Result of the last filter and sort, and the base that SearchItems narrows.
        /// </summary>
        private List<SquadModel> filteredSquads;
        private SquadModel selectedSquad;
        private List<RadioModel> sortOptions;
        private SortBy sortBy;
        private List<CheckBoxModel> filterOptions;
        private IMvxAsyncCommand<SquadModel> _selectSquadCommand;
        private MvxObservableCollection<SquadModel> _squads;

        public SquadsViewModel(
            ILoggerFactory logProvider,
            IMvxNavigationService navigationService
        ) : base(logProvider, navigationService)
        {
            // sortBy still holds its enum default here, so the radio item whose Value equals that
            // default is the one preselected.
            sortOptions = GetDefaultSortSettings();
            filterOptions = GetDefaultFilterSettings();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Both fields point to the same list object until the first RefreshList replaces
            // filteredSquads with a new list.
            this.filteredSquads =
                this.allSquads =
                Common.GetSquads()
                    .OrderBy(x => x.Level)
                    .ToList();

            this.Squads = new MvxObservableCollection<SquadModel>(allSquads);
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
        }

        public void ShowSortOptions()
        {
            this.LogEvent(nameof(ShowSortOptions));

            popupService.ShowRadioGroupPopup(
                this.GetTranslation(LanguageKey.SortBy),
                sortOptions,
                () =>
                {
                    // Relies on exactly one radio item having IsSelected set; its Value is cast
                    // back to SortBy before the list is rebuilt.
                    this.sortBy = (SortBy)this.sortOptions.FirstOrDefault(x => x.IsSelected)
                        .Value;
                    this.RefreshList();
                },
                () =>
                {
                    // Replaces the radio list with one built from the current sortBy, so changes
                    // made to the old items in the popup do not carry over to the next opening.
                    sortOptions = GetDefaultSortSettings();
                });
        }

        public void ShowFilterOptions()
        {
            this.LogEvent(nameof(ShowFilterOptions));

            popupService.ShowCheckBoxPopup(
                this.GetTranslation(LanguageKey.FilterOptions),
                filterOptions,
                () =>
                {
                    // Each flag is read by its category Id; GetDefaultFilterSettings puts all
                    // eight Ids in the list, so each lookup finds an item as long as the popup
                    // keeps them.
                    filterSettings.IsBarbarianEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Barbarian)
                        .IsChecked;
                    filterSettings.IsCursedEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Cursed)
                        .IsChecked;
                    filterSettings.IsElfEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Elf)
                        .IsChecked;
                    filterSettings.IsInfernoEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Inferno)
                        .IsChecked;
                    filterSettings.IsUndeadEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Undead)
                        .IsChecked;
                    filterSettings.IsCommonEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Common)
                        .IsChecked;
                    filterSettings.IsRareEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Rare)
                        .IsChecked;
                    filterSettings.IsHeroicEnabled = filterOptions.FirstOrDefault(x => x.Id == (int)SquadCategory.Heroic)
                        .IsChecked;

                    // Search text is not applied again here; after a filter change the list shows
                    // every remaining squad until SearchItems runs again.
                    this.RefreshList();
                },
                () =>
                {
                    filterOptions = GetDefaultFilterSettings();
                });
        }

        public void SearchItems(string value)
        {
            // A null or empty query shows the whole current filtered and sorted list.
            if (String.IsNullOrEmpty(value))
            {
                this.Squads = new MvxObservableCollection<SquadModel>(filteredSquads);
                return;
            }

            // Both sides go through RemovePolishChars and are then compared case-sensitively with
            // string.Contains. For example, a query "Elf" matches a NameText containing "Elf" but
            // not one containing only "elf".
            this.Squads = new MvxObservableCollection<SquadModel>(filteredSquads.Where(x => x.NameText.RemovePolishChars().Contains(value.RemovePolishChars())));
        }

        private List<RadioModel> GetDefaultSortSettings()
        {
            var model = new List<RadioModel>
                {
                    new RadioModel(GetTranslation(LanguageKey.Level2) + " [1-45]",  (int)SortBy.LevelAsc),
                    new RadioModel(GetTranslation(LanguageKey.Level2) + " [45-1]",  (int)SortBy.LevelDesc),
                    new RadioModel(GetTranslation(LanguageKey.Name) + " [A-Z]",  (int)SortBy.NameAsc),
                    new RadioModel(GetTranslation(LanguageKey.Name) + " [Z-A]",  (int)SortBy.NameDesc)
                };

            // Marks the item that matches the current sortBy, so the popup opens showing the
            // active sort.
            model.FirstOrDefault(x => x.Value == (int)this.sortBy)
                .IsSelected = true;

            return model;
        }

        private List<CheckBoxModel> GetDefaultFilterSettings()
        {
            var model = new List<CheckBoxModel>
                {
                    new CheckBoxModel((int)SquadCategory.Barbarian, GetTranslation(LanguageKey.Barbarian), filterSettings.IsBarbarianEnabled),
                    new CheckBoxModel((int)SquadCategory.Cursed,    GetTranslation(LanguageKey.Cursed),    filterSettings.IsCursedEnabled),
                    new CheckBoxModel((int)SquadCategory.Elf,       GetTranslation(LanguageKey.Elf),       filterSettings.IsElfEnabled),
                    new CheckBoxModel((int)SquadCategory.Inferno,   GetTranslation(LanguageKey.Inferno),   filterSettings.IsInfernoEnabled),
                    new CheckBoxModel((int)SquadCategory.Undead,    GetTranslation(LanguageKey.Undead),    filterSettings.IsUndeadEnabled),
                    new CheckBoxModel((int)SquadCategory.Common,    GetTranslation(LanguageKey.Common),    filterSettings.IsCommonEnabled),
                    new CheckBoxModel((int)SquadCategory.Rare,      GetTranslation(LanguageKey.Rare),      filterSettings.IsRareEnabled),
                    new CheckBoxModel((int)SquadCategory.Heroic,    GetTranslation(LanguageKey.Heroic),    filterSettings.IsHeroicEnabled)
                };

            return model;
        }

        /// <summary>
        /// Applies the filters first, then the sort, and publishes the result as both
        /// filteredSquads and Squads.
        /// </summary>
        private void RefreshList()
        {
            var model = allSquads.AsEnumerable();

            // Race categories are matched by whether Name contains the translated category word.
            // For example, with Elf unchecked, any squad whose Name contains the Elf translation
            // is dropped.
            if (!filterSettings.IsBarbarianEnabled)
            {
                model = model.Where(x => !x.Name.Contains(GetTranslation(LanguageKey.Barbarian)));
            }
            if (!filterSettings.IsCursedEnabled)
            {
                model = model.Where(x => !x.Name.Contains(GetTranslation(LanguageKey.Cursed)));
            }
            if (!filterSettings.IsElfEnabled)
            {
                model = model.Where(x => !x.Name.Contains(GetTranslation(LanguageKey.Elf)));
            }
            if (!filterSettings.IsInfernoEnabled)
            {
                model = model.Where(x => !x.Name.Contains(GetTranslation(LanguageKey.Inferno)));
            }
            if (!filterSettings.IsUndeadEnabled)
            {
                model = model.Where(x => !x.Name.Contains(GetTranslation(LanguageKey.Undead)));
            }
            // Rarity categories use the Type field instead. With Rare and Heroic unchecked, only
            // Common-typed squads remain after the race filters.
            if (!filterSettings.IsCommonEnabled)
            {
                model = model.Where(x => x.Type != SquadType.Common);
            }
            if (!filterSettings.IsRareEnabled)
            {
                model = model.Where(x => x.Type != SquadType.Rare);
            }
            if (!filterSettings.IsHeroicEnabled)
            {
                model = model.Where(x => x.Type != SquadType.Heroic);
            }

            // An unknown sortBy keeps the allSquads order, which is level ascending.
            if (model.Any())
            {
                model = sortBy switch
                {
                    SortBy.LevelAsc => model.OrderBy(x => x.Level),
                    SortBy.LevelDesc => model.OrderByDescending(x => x.Level),
                    SortBy.NameAsc => model.OrderBy(x => x.Name),
                    SortBy.NameDesc => model.OrderByDescending(x => x.Name),
                    _ => model,
                };
            }

            // The query is lazy, so it is enumerated again for Squads, and each Where calls
            // GetTranslation again for each squad.
            this.filteredSquads = model.ToList();
            this.Squads = new MvxObservableCollection<SquadModel>(model);
        }

        public IMvxAsyncCommand<SquadModel> SelectSquadCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _selectSquadCommand
                    ?? (_selectSquadCommand =
                        new MvxAsyncCommand<SquadModel>(async (squad) =>
                        {
                            this.LogEvent(nameof(SelectSquadCommand), "SQUAD_NAME", squad.Name);

                            await ProcessIsBusy(async () =>
                                {
                                    // The squad is kept in a field because Continue takes no
                                    // argument and reads it. When TryShowAd returns true, this
                                    // method does not navigate.
                                    selectedSquad = squad;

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
            // Passes null as the parameter if no squad has been selected yet.
            await NavigationService.Navigate<SquadDetailsViewModel, SquadModel>(this.selectedSquad);
        }

        public MvxObservableCollection<SquadModel> Squads
        {
            get { return _squads; }
            // A new collection is assigned each time, so bindings are notified through this
            // property change, not through item events.
            set { SetProperty(ref _squads, value, nameof(Squads)); }
        }
    }
}
