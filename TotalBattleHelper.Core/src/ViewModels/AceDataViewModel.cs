/*
 * Collects a tier plus health and strength bonus text for each of the ranged, melee and mounted
 * guards. Each edit is saved to SettingsService, and saved values are read back on first get.
 * Initialize loads the guardsman troops. ContinueCommand parses the bonuses, matches each selected
 * tier to a guardsman unit and stores three UnitMod setups. It then either shows an ad or calls
 * Continue, which serializes the setups as JSON and navigates to AceCalculatorViewModel. Three
 * toggle commands open or close each section and swap its arrow icon, and three info commands show
 * translated help popups.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class AceDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Guardsman troops loaded in Initialize. ContinueCommand looks up each selected tier in
        /// this list, so Initialize must have run first.
        /// </summary>
        private List<UnitModel> guardsmen;

        /// <summary>
        /// These hold the setups built by the last ContinueCommand run. Continue serializes
        /// whatever they hold at that moment.
        /// </summary>
        private UnitMod ranged;
        private UnitMod melee;
        private UnitMod mounted;

        #region Commands

        private IMvxAsyncCommand _showRangedInfoCommand;
        private IMvxAsyncCommand _showMeleeInfoCommand;
        private IMvxAsyncCommand _showMountedInfoCommand;
        private IMvxAsyncCommand _changeMountedVisibilityCommand;
        private IMvxAsyncCommand _changeRangedVisibilityCommand;
        private IMvxAsyncCommand _changeMeleeVisibilityCommand;
        private IMvxAsyncCommand _continueCommand;

        /// <summary>
        /// Each command is built on the first read of its getter and then cached, so bindings get
        /// the same instance every time. This one shows a help popup with the ranged text, and its
        /// close callback does nothing.
        /// </summary>
        public IMvxAsyncCommand ShowRangedInfoCommand
        {
            get
            {
                return _showRangedInfoCommand ?? (_showRangedInfoCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ShowRangedInfoCommand));

                    await ProcessIsBusy(() =>
                    {
                        popupService.ShowPopup(GetTranslation(LanguageKey.Help),
                                               GetTranslation(LanguageKey.AceRangedInfo),
                                               GetTranslation(LanguageKey.Close),
                                               () => { });
                    });
                }));
            }
        }

        /// <summary>
        /// Same as ShowRangedInfoCommand, but with the melee help text.
        /// </summary>
        public IMvxAsyncCommand ShowMeleeInfoCommand
        {
            get
            {
                return _showMeleeInfoCommand ?? (_showMeleeInfoCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ShowMeleeInfoCommand));

                    await ProcessIsBusy(() =>
                    {
                        popupService.ShowPopup(GetTranslation(LanguageKey.Help),
                                               GetTranslation(LanguageKey.AceMeleeInfo),
                                               GetTranslation(LanguageKey.Close),
                                               () => { });
                    });
                }));
            }
        }

        /// <summary>
        /// Same as ShowRangedInfoCommand, but with the mounted help text.
        /// </summary>
        public IMvxAsyncCommand ShowMountedInfoCommand
        {
            get
            {
                return _showMountedInfoCommand ?? (_showMountedInfoCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ShowMountedInfoCommand));

                    await ProcessIsBusy(() =>
                    {
                        popupService.ShowPopup(GetTranslation(LanguageKey.Help),
                                               GetTranslation(LanguageKey.AceMountedInfo),
                                               GetTranslation(LanguageKey.Close),
                                               () => { });
                    });
                }));
            }
        }

        /// <summary>
        /// Flips the mounted section. The IsMountedVisible setter also swaps MountedArrowIcon.
        /// </summary>
        public IMvxAsyncCommand ChangeMountedVisibilityCommand
        {
            get
            {
                return _changeMountedVisibilityCommand ?? (_changeMountedVisibilityCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ChangeMountedVisibilityCommand));

                    await ProcessIsBusy(() => { IsMountedVisible = !IsMountedVisible; });
                }));
            }
        }

        /// <summary>
        /// Flips the ranged section. The IsRangedVisible setter also swaps RangedArrowIcon.
        /// </summary>
        public IMvxAsyncCommand ChangeRangedVisibilityCommand
        {
            get
            {
                return _changeRangedVisibilityCommand ?? (_changeRangedVisibilityCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ChangeRangedVisibilityCommand));

                    await ProcessIsBusy(() => { IsRangedVisible = !IsRangedVisible; });
                }));
            }
        }

        /// <summary>
        /// Flips the melee section. The IsMeleeVisible setter also swaps MeleeArrowIcon.
        /// </summary>
        public IMvxAsyncCommand ChangeMeleeVisibilityCommand
        {
            get
            {
                return _changeMeleeVisibilityCommand ?? (_changeMeleeVisibilityCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ChangeMeleeVisibilityCommand));

                    await ProcessIsBusy(() => { IsMeleeVisible = !IsMeleeVisible; });
                }));
            }
        }

        /// <summary>
        /// Turns the entered data into three UnitMod setups and moves on to the calculator. If
        /// TryShowAd returns true, Continue is not called here.
        /// </summary>
        public IMvxAsyncCommand ContinueCommand
        {
            get
            {
                return _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () =>
                {
                    LogEvent(nameof(ContinueCommand));

                    await ProcessIsBusy(async () =>
                    {
                        // Any exception in the steps below, such as a null bonus string or no
                        // selected tier, ends in an error toast and a log entry instead of
                        // navigation.
                        try
                        {
                            // The entered text is percent values. Commas are turned into dots
                            // before parsing with the invariant culture, so either separator reads
                            // the same on every device. If parsing fails, the value is left at 0.
                            double.TryParse(RangedHealthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var rangedHealth);
                            double.TryParse(RangedStrengthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var rangedAttack);
                            // Bonuses become fractions: "12,5" turns into "12.5", parses as 12.5
                            // and is passed on as 0.125. The unit is the first guardsman whose
                            // Tier equals the selected value and that is ranged. If nothing
                            // matches, FirstOrDefault gives null.
                            ranged = new UnitMod(guardsmen.FirstOrDefault(x => x.Tier == SelectedRangedTier.Value && x.IsRanged), rangedHealth * 0.01, rangedAttack * 0.01);

                            double.TryParse(MeleeHealthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var meleeHealth);
                            double.TryParse(MeleeStrengthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var meleeAttack);
                            // Same steps for melee, matching guardsmen with IsMelee.
                            melee = new UnitMod(guardsmen.FirstOrDefault(x => x.Tier == SelectedMeleeTier.Value && x.IsMelee), meleeHealth * 0.01, meleeAttack * 0.01);

                            double.TryParse(MountedHealthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var mountedHealth);
                            double.TryParse(MountedStrengthBonus.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var mountedAttack);
                            // Same steps for mounted, matching guardsmen with IsMounted.
                            mounted = new UnitMod(guardsmen.FirstOrDefault(x => x.Tier == SelectedMountedTier.Value && x.IsMounted), mountedHealth * 0.01, mountedAttack * 0.01);

                            // Continue runs here only when TryShowAd returns false.
                            if (!TryShowAd())
                            {
                                await Continue();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // The error path skips navigation. Any setup already assigned earlier
                            // in this run keeps its new value.
                            ShowToast(LanguageKey.Error, false);

                            LogError(ex);
                        }
                    });
                }));
            }
        }

        /// <summary>
        /// Packs the three stored setups into an object whose property names Ranged, Melee and
        /// Mounted become the JSON keys that AceCalculatorViewModel.Prepare reads. It then
        /// navigates there with that string.
        /// </summary>
        public async Task Continue()
        {
            var parameters = new
            {
                Ranged = ranged,
                Melee = melee,
                Mounted = mounted
            };

            await NavigationService.Navigate<AceCalculatorViewModel, string>(JsonConvert.SerializeObject(parameters));
        }

        #endregion

        #region Properties

        private MvxObservableCollection<SpinnerModel<string>> _tiers;
        /// <summary>
        /// Built once on first read, so the labels use the translation current at that moment. Each
        /// entry shows the translated word plus a Roman numeral and carries the bare numeral as
        /// Value. That Value is what guardsman Tier and the saved tier settings are compared with.
        /// </summary>
        public MvxObservableCollection<SpinnerModel<string>> Tiers =>
            _tiers ?? (_tiers = new MvxObservableCollection<SpinnerModel<string>>(new List<SpinnerModel<string>>
                                {
                                    new SpinnerModel<string>(GetTranslation(LanguageKey.Tier) + " III", "III"),
                                    new SpinnerModel<string>(GetTranslation(LanguageKey.Tier) + " IV", "IV"),
                                    new SpinnerModel<string>(GetTranslation(LanguageKey.Tier) + " V", "V"),
                                    new SpinnerModel<string>(GetTranslation(LanguageKey.Tier) + " VI", "VI"),
                                    new SpinnerModel<string>(GetTranslation(LanguageKey.Tier) + " VII", "VII")
                                }));


        private SpinnerModel<string> _selectedRangedTier;
        /// <summary>
        /// On first read, this picks the Tiers entry whose Value equals the saved ranged tier. If
        /// none matches, the field stays null and the lookup repeats on the next read.
        /// </summary>
        public SpinnerModel<string> SelectedRangedTier
        {
            get
            {
                if (_selectedRangedTier == null)
                {
                    _selectedRangedTier = Tiers.FirstOrDefault(x => x.Value == SettingsService.AceRangedTier);
                }

                return _selectedRangedTier;
            }
            set
            {
                SetProperty(ref _selectedRangedTier, value);

                // Every change is saved at once. Because this reads value.Value, the setter
                // expects a non-null selection.
                SettingsService.AceRangedTier = value.Value;
            }
        }


        private string _rangedStrengthBonus;
        /// <summary>
        /// Loaded from settings on first read while the field is null. Each set writes straight
        /// back to settings, so a new instance of this view model starts from the last entry.
        /// </summary>
        public string RangedStrengthBonus
        {
            get
            {
                if (_rangedStrengthBonus == null)
                {
                    // If the saved value is also null, settings are read again on every get.
                    _rangedStrengthBonus = SettingsService.AceRangedStrength;
                }

                return _rangedStrengthBonus;
            }
            set
            {
                SetProperty(ref _rangedStrengthBonus, value);

                SettingsService.AceRangedStrength = value;
            }
        }


        private string _rangedHealthBonus;
        /// <summary>
        /// Same lazy load and write-back as RangedStrengthBonus, for the ranged health percent.
        /// </summary>
        public string RangedHealthBonus
        {
            get
            {
                if (_rangedHealthBonus == null)
                {
                    _rangedHealthBonus = SettingsService.AceRangedHealth;
                }

                return _rangedHealthBonus;
            }
            set
            {
                SetProperty(ref _rangedHealthBonus, value);

                SettingsService.AceRangedHealth = value;
            }
        }


        private SpinnerModel<string> _selectedMeleeTier;
        /// <summary>
        /// Same lookup and save as SelectedRangedTier, using the saved melee tier.
        /// </summary>
        public SpinnerModel<string> SelectedMeleeTier
        {
            get
            {
                if (_selectedMeleeTier == null)
                {
                    _selectedMeleeTier = Tiers.FirstOrDefault(x => x.Value == SettingsService.AceMeleeTier);
                }

                return _selectedMeleeTier;
            }
            set
            {
                SetProperty(ref _selectedMeleeTier, value);

                SettingsService.AceMeleeTier = value.Value;
            }
        }


        private string _meleeStrengthBonus;
        /// <summary>
        /// Same lazy load and write-back as RangedStrengthBonus, for the melee strength percent.
        /// </summary>
        public string MeleeStrengthBonus
        {
            get
            {
                if (_meleeStrengthBonus == null)
                {
                    _meleeStrengthBonus = SettingsService.AceMeleeStrength;
                }

                return _meleeStrengthBonus;
            }
            set
            {
                SetProperty(ref _meleeStrengthBonus, value);

                SettingsService.AceMeleeStrength = value;
            }
        }


        private string _meleeHealthBonus;
        /// <summary>
        /// Same lazy load and write-back as RangedStrengthBonus, for the melee health percent.
        /// </summary>
        public string MeleeHealthBonus
        {
            get
            {
                if (_meleeHealthBonus == null)
                {
                    _meleeHealthBonus = SettingsService.AceMeleeHealth;
                }

                return _meleeHealthBonus;
            }
            set
            {
                SetProperty(ref _meleeHealthBonus, value);

                SettingsService.AceMeleeHealth = value;
            }
        }


        private SpinnerModel<string> _selectedMountedTier;
        /// <summary>
        /// Same lookup and save as SelectedRangedTier, using the saved mounted tier.
        /// </summary>
        public SpinnerModel<string> SelectedMountedTier
        {
            get
            {
                if (_selectedMountedTier == null)
                {
                    _selectedMountedTier = Tiers.FirstOrDefault(x => x.Value == SettingsService.AceMountedTier);
                }

                return _selectedMountedTier;
            }
            set
            {
                SetProperty(ref _selectedMountedTier, value);

                SettingsService.AceMountedTier = value.Value;
            }
        }


        private string _mountedStrengthBonus;
        /// <summary>
        /// Same lazy load and write-back as RangedStrengthBonus, for the mounted strength percent.
        /// </summary>
        public string MountedStrengthBonus
        {
            get
            {
                if (_mountedStrengthBonus == null)
                {
                    _mountedStrengthBonus = SettingsService.AceMountedStrength;
                }

                return _mountedStrengthBonus;
            }
            set
            {
                SetProperty(ref _mountedStrengthBonus, value);

                SettingsService.AceMountedStrength = value;
            }
        }


        private string _mountedHealthBonus;
        /// <summary>
        /// Same lazy load and write-back as RangedStrengthBonus, for the mounted health percent.
        /// </summary>
        public string MountedHealthBonus
        {
            get
            {
                if (_mountedHealthBonus == null)
                {
                    _mountedHealthBonus = SettingsService.AceMountedHealth;
                }

                return _mountedHealthBonus;
            }
            set
            {
                SetProperty(ref _mountedHealthBonus, value);

                SettingsService.AceMountedHealth = value;
            }
        }


        /// <summary>
        /// The three arrow icons are set only by the matching visibility setters.
        /// </summary>
        private string _rangedArrowIcon;
        public string RangedArrowIcon
        {
            get { return _rangedArrowIcon; }
            set { SetProperty(ref _rangedArrowIcon, value); }
        }

        private string _meleeArrowIcon;
        public string MeleeArrowIcon
        {
            get { return _meleeArrowIcon; }
            set { SetProperty(ref _meleeArrowIcon, value); }
        }

        private string _mountedArrowIcon;
        public string MountedArrowIcon
        {
            get { return _mountedArrowIcon; }
            set { SetProperty(ref _mountedArrowIcon, value); }
        }

        private bool _isRangedVisible;
        public bool IsRangedVisible
        {
            get { return _isRangedVisible; }
            // An open section shows the up arrow and a closed one the down arrow.
            set { SetProperty(ref _isRangedVisible, value); RangedArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down"; }
        }

        private bool _isMountedVisible;
        public bool IsMountedVisible
        {
            get { return _isMountedVisible; }
            set { SetProperty(ref _isMountedVisible, value); MountedArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down"; }
        }

        private bool _isMeleeVisible;
        public bool IsMeleeVisible
        {
            get { return _isMeleeVisible; }
            set { SetProperty(ref _isMeleeVisible, value); MeleeArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down"; }
        }
        #endregion

        #region Constructor

        public AceDataViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // Starting with every section open also sets all three arrows to up, through the
            // setters.
            IsMountedVisible = IsMeleeVisible = IsRangedVisible = true;
        }

        #endregion

        #region Methods

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();

            // Only troops whose Icon starts with "guardsman_" are kept. ContinueCommand then picks
            // among them by tier and type flags.
            guardsmen = Common.GetTroops()
                              .Where(x => x.Icon.StartsWith("guardsman_"))
                              .ToList();
        }
        #endregion
    }
}
