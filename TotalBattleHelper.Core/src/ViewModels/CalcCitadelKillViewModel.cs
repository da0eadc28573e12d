/*
 * Estimates how many catapults are needed to bring down a citadel's walls. Initialize loads the
 * catapult and citadel choices from Common. The calculate command reads the selected citadel's
 * wall creatures, the selected catapult and an extra bonus percentage typed by the user, then
 * stores the raw count in a field. Continue turns that count into the rounded-up message shown in
 * Result. The extra bonus is read from and written back to SettingsService, so it is kept between
 * visits.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CalcCitadelKillViewModel : BaseViewModel
    {
        /// <summary>
        /// Id of the creature entry in a citadel's list that the calculation treats as its walls.
        /// </summary>
        static int CITADEL_WALLS_ID = 75;
        /// <summary>
        /// Unrounded catapult count, kept between CalculateCommand and Continue; it stays 0 until a
        /// calculation succeeds.
        /// </summary>
        double result;
        static int MULTIPLIER = 20;

        public CalcCitadelKillViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
           : base(logProvider, navigationService)
        {
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            Catapults = new MvxObservableCollection<CatapultModel>(Common.GetCatapults());
            Citadels = new MvxObservableCollection<CitadelModel>(Common.GetCitadels());
        }

        IMvxAsyncCommand _showInfoCommand;
        public IMvxAsyncCommand ShowInfoCommand => _showInfoCommand ?? (_showInfoCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent(nameof(ShowInfoCommand));
            await ProcessIsBusy(() =>
            {
                popupService.ShowPopup(GetTranslation(LanguageKey.Help), GetTranslation(LanguageKey.CitadelKillInfo)
                                       , GetTranslation(LanguageKey.Close), () => { }, null, null, true);
            });
        }));

        IMvxAsyncCommand _calculateCommand;
        public IMvxAsyncCommand CalculateCommand => _calculateCommand ?? (_calculateCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent(nameof(CalculateCommand));
            await ProcessIsBusy(() =>
            {
                try
                {
                    // FirstOrDefault yields null when no creature has this id, and the selections
                    // are null until the user picks them. Any such dereference throws, and the
                    // catch below logs it and shows the error toast instead of a result.
                    var wallsCreatures = SelectedCitadel.Creatures.FirstOrDefault(x => x.Id == CITADEL_WALLS_ID);
                    var wallsHealth = wallsCreatures.Health * wallsCreatures.Count;
                    var catapultDmg = SelectedCatapult.Strength;
                    // Bonus is a percentage, so 20 becomes 0.2.
                    var catapultBonus = SelectedCatapult.Bonus / 100d;
                    double additionBonus = 0;
                    // An empty entry or "0" skips parsing and leaves the extra bonus at zero.
                    if (!string.IsNullOrEmpty(AdditionalBonus) && AdditionalBonus != "0")
                    {
                        // Commas become dots before parsing with the invariant culture, so either
                        // separator is read as the decimal one; AllowDecimalPoint rejects signs,
                        // which throws into the catch.
                        additionBonus = Double.Parse(AdditionalBonus.Replace(",", "."), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture);
                        // Turns the percentage into a fraction: "10" or "10,5" becomes 0.1 or
                        // 0.105.
                        additionBonus /= 100;
                    }
                    // Each catapult contributes its strength times its bonus, plus its strength
                    // raised by the extra bonus, and both parts are scaled by MULTIPLIER. Example:
                    // walls of 10 creatures with 1000 health give 10000. Strength 50, bonus 20 and
                    // extra 10 give 50*0.2*20 = 200 plus 55*20 = 1100, so the count is 10000 /
                    // 1300 ≈ 7.69, which Continue reports as 8.
                    result = wallsHealth / ((catapultDmg * catapultBonus * MULTIPLIER) + ((catapultDmg + catapultDmg * additionBonus) * MULTIPLIER));
                    // Result is set here only when TryShowAd returns false.
                    if (!TryShowAd())
                    {
                        Continue();
                    }
                }
                catch (Exception ex)
                {
                    LogError(ex);
                    ShowToast(LanguageKey.Error);
                }
            });
        }));

        public void Continue()
        {
            // Rounds up, so 29.4 reports 30 and an exact value like 25.0 reports 25.
            Result = string.Format(GetTranslation(LanguageKey.YouNeedCatapultsToDestroyTheWalls), (long)Math.Ceiling(result));
        }

        string _result;
        public string Result { get => _result; set => SetProperty(ref _result, value); }

        string _additionalBonus;
        /// <summary>
        /// The saved bonus is loaded on first read and every assignment is saved, so the input
        /// starts with the last value entered.
        /// </summary>
        public string AdditionalBonus
        {
            get
            {
                if (_additionalBonus == null)
                {
                    _additionalBonus = SettingsService.CatapultBonus;
                }
                return _additionalBonus;
            }
            set
            {
                SetProperty(ref _additionalBonus, value);
                SettingsService.CatapultBonus = value;
            }
        }

        CatapultModel _selectedCatapult;
        public CatapultModel SelectedCatapult { get => _selectedCatapult; set => SetProperty(ref _selectedCatapult, value); }

        MvxObservableCollection<CatapultModel> _catapults;
        public MvxObservableCollection<CatapultModel> Catapults { get => _catapults; set => SetProperty(ref _catapults, value); }

        CitadelModel _selectedCitadel;
        public CitadelModel SelectedCitadel { get => _selectedCitadel; set => SetProperty(ref _selectedCitadel, value); }

        MvxObservableCollection<CitadelModel> _citadels;
        public MvxObservableCollection<CitadelModel> Citadels { get => _citadels; set => SetProperty(ref _citadels, value); }
    }
}
