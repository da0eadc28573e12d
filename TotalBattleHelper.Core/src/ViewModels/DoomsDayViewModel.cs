/*
 * Unit planning screen: the user picks troops, mercenaries and monsters and enters three limits,
 * and the code spreads each limit over the chosen units of its group. The three limit texts are
 * loaded from SettingsService and written back to it, and three visibility flags toggle the groups
 * while swapping their arrow icons. ViewCreated builds the three unit lists, SelectUnitCommand
 * toggles selection with caps while the app is locked, and ContinueCommand checks minimums and
 * runs Calculate per group into the shared result field. It navigates straight away only when
 * TryShowAd returns false.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class DoomsDayViewModel : BaseViewModel
    {
        #region Backing fields

        /// <summary>
        /// Combined plan for all selected groups, filled by ContinueCommand and read by Continue;
        /// kept as a field so Continue can send it without recomputing.
        /// </summary>
        private List<Models.DoomsDayResultModel> result;
        private IMvxAsyncCommand _changeTroopsVisibilityCommand;
        private IMvxAsyncCommand _changeMercenariesVisibilityCommand;
        private IMvxAsyncCommand _changeMonstersVisibilityCommand;
        private IMvxAsyncCommand _continueCommand;
        private string _leadership;
        private string _authority;
        private string _dominance;
        private string _troopsArrowIcon;
        private string _mercenariesArrowIcon;
        private string _monstersArrowIcon;
        private bool _isTroopsVisible;
        private bool _isMercenariesVisible;
        private bool _isMonstersVisible;
        /// <summary>
        /// Unit ids left out of the Troops list in ViewCreated, in addition to the flag filters
        /// there.
        /// </summary>
        int[] idsToExclude = new int[] { 1, 2, 3, 4, 5, 6, 33, 34, 35, 36 };
        private IMvxAsyncCommand<Models.UnitModel> _selectUnitCommand;
        private MvxObservableCollection<Models.UnitModel> _troops;
        private MvxObservableCollection<Models.UnitModel> _mercenaries;
        private MvxObservableCollection<Models.UnitModel> _monsters;

        #endregion

        #region Constructors

        public DoomsDayViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
            // Assigning through the properties also runs their setters, which store the parsed
            // numbers in SettingsService again.
            Leadership = SettingsService.Leadership.ToString();
            Authority = SettingsService.Authority.ToString();
            Dominance = SettingsService.Dominance.ToString();
            // Going through the flag setters also sets the three arrow icons, so the first group
            // starts expanded with an up arrow and the other two collapsed with a down arrow.
            IsTroopsVisible = true;
            IsMercenariesVisible = IsMonstersVisible = false;
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand ChangeTroopsVisibilityCommand
        {
            get
            {
                return _changeTroopsVisibilityCommand ??
                    (_changeTroopsVisibilityCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ChangeTroopsVisibilityCommand");
                        // The toggle is synchronous, but it still goes through ProcessIsBusy like
                        // the other commands; the setter swaps the arrow icon along with the flag.
                        await ProcessIsBusy(() =>
                        {
                            IsTroopsVisible = !IsTroopsVisible;
                        });

                    }));
            }
        }

        public IMvxAsyncCommand ChangeMercenariesVisibilityCommand
        {
            get
            {
                return _changeMercenariesVisibilityCommand ??
                    (_changeMercenariesVisibilityCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ChangeMercenariesVisibilityCommand");
                        await ProcessIsBusy(() =>
                        {
                            IsMercenariesVisible = !IsMercenariesVisible;
                        });

                    }));
            }
        }

        public IMvxAsyncCommand ChangeMonstersVisibilityCommand
        {
            get
            {
                return _changeMonstersVisibilityCommand ??
                    (_changeMonstersVisibilityCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ChangeMonstersVisibilityCommand");
                        await ProcessIsBusy(() =>
                        {
                            IsMonstersVisible = !IsMonstersVisible;
                        });

                    }));
            }
        }

        public IMvxAsyncCommand ContinueCommand
        {
            get
            {
                return _continueCommand ??
                    (_continueCommand = new MvxAsyncCommand(async () =>
                    {
                        LogEvent("ContinueCommand");
                        await ProcessIsBusy(async () =>
                        {
                            // Checks run in order and the first failure shows one toast and stops,
                            // so nothing is calculated or stored.
                            if (!SelectedTroops.Any() && !SelectedMercenaries.Any() && !SelectedMonsters.Any())
                            {
                                ShowToast(LanguageKey.PleaseSelectUnitsToContinue);
                                return;
                            }

                            // TryParse leaves 0 when the text is empty or not a number, so such
                            // input fails the minimum below whenever troops are selected; with no
                            // troops selected any value passes.
                            int.TryParse(Leadership, out int leadership);
                            if (SelectedTroops.Any() && leadership < 10000)
                            {
                                ShowToast(string.Format(GetTranslation(LanguageKey.TheMinimumLeadershipIs), 10000));
                                return;
                            }

                            int.TryParse(Authority, out int authority);
                            if (SelectedMercenaries.Any() && authority < 5000)
                            {
                                ShowToast(string.Format(GetTranslation(LanguageKey.TheMinimumAuthorityIs), 5000));
                                return;
                            }

                            int.TryParse(Dominance, out int dominance);
                            if (SelectedMonsters.Any() && dominance < 2500)
                            {
                                ShowToast(string.Format(GetTranslation(LanguageKey.TheMinimumDominanceIs), 2500));
                                return;
                            }

                            // Troops are calculated even when none are selected: an empty list
                            // gives an empty plan, which then serves as the list the other groups
                            // are appended to, in the order troops, mercenaries, monsters.
                            result = Calculate(SelectedTroops, leadership);

                            if (SelectedMercenaries.Any())
                            {
                                result.AddRange(Calculate(SelectedMercenaries, authority));
                            }

                            if (SelectedMonsters.Any())
                            {
                                result.AddRange(Calculate(SelectedMonsters, dominance));
                            }

                            // Navigation starts here only when TryShowAd returns false; in the
                            // other case this command ends without navigating and result stays set
                            // for Continue.
                            if (!TryShowAd())
                            {
                                await Continue();
                            }
                        });

                    }));
            }
        }

        /// <summary>
        /// Sends whatever result holds, so it is meant to follow a successful ContinueCommand;
        /// before that the field is null.
        /// </summary>
        public async Task Continue()
        {
            await NavigationService.Navigate<DoomsDayResultViewModel, List<Models.DoomsDayResultModel>>(result);
        }

        /// <summary>
        /// Greedy split of a limit across units, strongest first. Every unit gets one first, then
        /// later units are topped up so that count times strength roughly matches the unit before
        /// it. Example with strengths 100 and 50, three of the first unit give 3*100/50 = 6 of the
        /// second, so 5 are added to the 1 it already has. Stops when nothing more fits or when the
        /// rest is below the cheapest unit's cost. The starting ones can drive the limit negative, and
        /// then the loop never runs.
        /// </summary>
        private List<Models.DoomsDayResultModel> Calculate(List<Models.UnitModel> units, long leadership)
        {
            LogEvent("Calculate");

            // Sorting strongest first makes the first entry the reference that later units are
            // sized against in each pass.
            var model = units.OrderByDescending(x => x.Strength).Select(x => new Models.DoomsDayResultModel(x, textProvider)).ToList();

            // One of each unit is taken before any balancing, so every chosen unit appears in the
            // plan even if this alone goes over the limit.
            model.ForEach(x => x.Count += 1);
            leadership -= model.Sum(x => x.Count * x.Cost);

            // Counts units skipped in a row because their cost is above what remains; it is reset
            // as soon as a unit is processed.
            int skippedCount = 0;
            // Each pass walks the list once. Example with strengths 100 and 50, costs 10 and 5 and
            // a limit of 100: the starting ones leave 85; the first pass adds 1 to the first unit
            // (85 to 75) and 3 to the second to reach 4 (75 to 60); each later pass adds 1 and 2,
            // until the limit reaches 0 with counts 5 and 10.
            while (leadership > 0 && model.Any())
            {
                // Reset to the strongest unit each pass, so the first affordable unit is measured
                // against it or against the last too-expensive unit skipped before it.
                var lastUnit = model.First();

                bool isFinished = false;
                foreach (Models.DoomsDayResultModel unit in model)
                {
                    long count = 0;
                    // Only units before the first affordable one in a pass are tested here; after
                    // that every unit goes straight to the balancing step.
                    if (!isFinished)
                    {
                        if (unit.Cost <= leadership)
                        {
                            count += 1;
                            isFinished = true;
                        }
                        else
                        {
                            skippedCount += 1;
                            lastUnit = unit;
                            // A pass in which every unit is too expensive leaves the limit
                            // unchanged, so without this return the while loop would never end.
                            if (skippedCount == model.Count)
                            {
                                return model;
                            }
                            else continue;
                        }
                    }

                    skippedCount = 0;
                    // How many of this unit match the previous unit's count times strength; for
                    // the strongest unit measured against itself this equals its own count, so it
                    // gets 1 more.
                    var diff = (lastUnit.Count * lastUnit.Strength) / unit.Strength;
                    // If the unit is already at or above the target it still gets 1, so each
                    // processed unit grows by at least one when that fits.
                    count = diff > unit.Count ? diff - unit.Count : 1;
                    var newLeadership = count * unit.Cost;

                    if (leadership >= newLeadership)
                    {
                        unit.Count += count;
                        leadership -= newLeadership;
                    }
                    else
                    {
                        // When the full top-up does not fit, buy as many as the rest allows; if
                        // even one does not fit, this unit is left as is but still becomes the
                        // reference for the next unit.
                        if (unit.Cost <= leadership)
                        {
                            count = leadership / unit.Cost;
                            unit.Count += count;
                            leadership -= count * unit.Cost;

                            // When what is left cannot buy even the cheapest unit, no further
                            // pass can add anything.
                            if (leadership < model.Min(x => x.Cost))
                            {
                                return model;
                            }
                        }
                    }

                    lastUnit = unit;
                }
            }

            // Reached when the limit is used up to zero or below, including when the starting ones
            // already overdraw it, or when the list is empty.
            return model;
        }

        #endregion

        #region Properties

        public string Leadership
        {
            get => _leadership;
            set
            {
                SetProperty(ref _leadership, value);

                // Empty or non-numeric text is not saved, so the previous stored value is kept.
                if (int.TryParse(value, out var leadership))
                {
                    SettingsService.Leadership = leadership;
                }
            }
        }

        public string Authority
        {
            get => _authority;
            set
            {
                SetProperty(ref _authority, value);

                if (int.TryParse(value, out var authority))
                {
                    SettingsService.Authority = authority;
                }
            }
        }

        public string Dominance
        {
            get => _dominance;
            set
            {
                SetProperty(ref _dominance, value);

                if (int.TryParse(value, out var dominance))
                {
                    SettingsService.Dominance = dominance;
                }
            }
        }

        public string TroopsArrowIcon
        {
            get => _troopsArrowIcon;
            set
            {
                SetProperty(ref _troopsArrowIcon, value);
            }
        }

        public string MercenariesArrowIcon
        {
            get => _mercenariesArrowIcon;
            set
            {
                SetProperty(ref _mercenariesArrowIcon, value);
            }
        }

        public string MonstersArrowIcon
        {
            get => _monstersArrowIcon;
            set
            {
                SetProperty(ref _monstersArrowIcon, value);
            }
        }

        public bool IsTroopsVisible
        {
            get => _isTroopsVisible;
            set
            {
                SetProperty(ref _isTroopsVisible, value);
                // The icon name follows the flag, so the arrow points up while the group is shown
                // and down while it is hidden.
                TroopsArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        public bool IsMercenariesVisible
        {
            get => _isMercenariesVisible;
            set
            {
                SetProperty(ref _isMercenariesVisible, value);
                MercenariesArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        public bool IsMonstersVisible
        {
            get => _isMonstersVisible;
            set
            {
                SetProperty(ref _isMonstersVisible, value);
                MonstersArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        /// <summary>
        /// Each read filters the current collection into a new list, so counts reflect the latest
        /// toggles; Troops, Mercenaries and Monsters are null until ViewCreated, so these must not
        /// be read before it.
        /// </summary>
        public List<Models.UnitModel> SelectedTroops => Troops.Where(x => x.IsSelected).ToList();
        public List<Models.UnitModel> SelectedMercenaries => Mercenaries.Where(x => x.IsSelected).ToList();
        public List<Models.UnitModel> SelectedMonsters => Monsters.Where(x => x.IsSelected).ToList();

        #endregion

        #region Override methods

        public override void ViewCreated()
        {
            base.ViewCreated();
            List<Models.UnitModel> units = Common.GetTroops();

            // Troops keeps guardsmen and specialists but drops mercenaries, scouts and the ids in
            // idsToExclude; a unit flagged as both mercenary and monster would appear in both
            // later lists.
            Troops = new MvxObservableCollection<Models.UnitModel>(units.Where(x => (x.IsGuardsman || x.IsSpecialist) && (!x.IsMercenary && !x.IsScout) && !idsToExclude.Contains(x.Id)));
            Mercenaries = new MvxObservableCollection<Models.UnitModel>(units.Where(x => x.IsMercenary));
            Monsters = new MvxObservableCollection<Models.UnitModel>(units.Where(x => x.IsMonster));
        }

        #endregion

        #region Navigation commands

        public IMvxAsyncCommand<Models.UnitModel> SelectUnitCommand
        {
            get
            {
                return _selectUnitCommand ??
                    (_selectUnitCommand = new MvxAsyncCommand<Models.UnitModel>(async (unit) =>
                    {
                        LogEvent("SelectUnitCommand", "UNIT_NAME", unit.Name);
                        await ProcessIsBusy(() =>
                        {
                            // Caps apply only while the app is locked and only when selecting;
                            // deselecting always goes through so the user can free a slot.
                            if (!SettingsService.IsUnlockedApp)
                            {
                                if (!unit.IsSelected)
                                {
                                    // The troop cap counts SelectedTroops, which holds only units
                                    // from the Troops list. Example: with 4 troops selected,
                                    // picking a fifth shows the limit toast with 4 and leaves it
                                    // unselected.
                                    if ((unit.IsGuardsman || unit.IsSpecialist) && !unit.IsMercenary && SelectedTroops.Count >= 4)
                                    {
                                        ShowToast(string.Format(GetTranslation(LanguageKey.DoomsDayLimit), 4));
                                        return;
                                    }

                                    if (unit.IsMonster && SelectedMonsters.Count >= 3)
                                    {
                                        ShowToast(string.Format(GetTranslation(LanguageKey.DoomsDayLimit), 3));
                                        return;
                                    }

                                    if (unit.IsMercenary && SelectedMercenaries.Count >= 3)
                                    {
                                        ShowToast(string.Format(GetTranslation(LanguageKey.DoomsDayLimit), 3));
                                        return;
                                    }
                                }
                            }
                            // The toggle changes the unit object inside the collection, so the
                            // Selected lists pick it up on their next read.
                            unit.IsSelected = !unit.IsSelected;
                        });

                    }));
            }
        }

        /// <summary>
        /// Replaced as a whole in ViewCreated; SetProperty raises the change so bound lists reload.
        /// </summary>
        public MvxObservableCollection<Models.UnitModel> Troops
        {
            get => _troops;
            set => SetProperty(ref _troops, value);
        }

        public MvxObservableCollection<Models.UnitModel> Mercenaries
        {
            get => _mercenaries;
            set => SetProperty(ref _mercenaries, value);
        }

        public MvxObservableCollection<Models.UnitModel> Monsters
        {
            get => _monsters;
            set => SetProperty(ref _monsters, value);
        }

        #endregion
    }
}
