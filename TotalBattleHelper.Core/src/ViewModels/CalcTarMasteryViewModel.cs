/*
 * Works out a total mastery amount from the tar bonuses the user owns, split into plain, rare and
 * epic tiers. Each time the view appears, the three collections are rebuilt from counts held in
 * SettingsService, one count per denomination. Calculate then sums them into the Result string.
 * Selecting an item opens a number popup. Saving it writes the new count into that item, copies
 * every count back to SettingsService by list position, and recalculates. Three toggle commands
 * flip per-tier visibility flags, and each flag's setter also picks the matching arrow icon.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;
using MvvmCross.Navigation;
using Microsoft.Extensions.Logging;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    /// <summary>
    /// Calc Tar Mastery View Model
    /// </summary>
    public class CalcTarMasteryViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Backing fields for the commands; each command is created the first time its property is
        /// read and reused after that.
        /// </summary>
        private IMvxAsyncCommand<TarModel> _selectTarCommand;

        private IMvxAsyncCommand _changeTarVisibilityCommand;

        private IMvxAsyncCommand _changeRareTarVisibilityCommand;

        private IMvxAsyncCommand _changeEpicTarVisibilityCommand;
        #endregion

        #region Fields

        /// <summary>
        /// Tier collections. Item order matters, because the save callback in SelectTarCommand maps
        /// entries to settings by index.
        /// </summary>
        private MvxObservableCollection<TarModel> _tar;

        private MvxObservableCollection<TarModel> _rareTar;

        private MvxObservableCollection<TarModel> _epicTar;

        private bool _isTarVisible;

        private bool _isRareTarVisible;

        private bool _isEpicTarVisible;

        /// <summary>
        /// Formatted total shown to the user; only Calculate sets it.
        /// </summary>
        private string _result;

        /// <summary>
        /// Icon names set by the visibility setters: ic_arrow_up when the tier is expanded,
        /// ic_arrow_down when it is collapsed.
        /// </summary>
        private string _tarArrowIcon;

        private string _rareTarArrowIcon;

        private string _epicTarArrowIcon;
        #endregion

        #region Constructors

        public CalcTarMasteryViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // All tiers start expanded. Assigning through the setters rather than the fields also
            // sets every arrow icon to ic_arrow_up.
            IsTarVisible = IsRareTarVisible = IsEpicTarVisible = true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Rebuilds all three lists from the stored counts on every appearance, then computes the
        /// total. Calculate reads all three lists, so it must run after they are assigned; before
        /// that they are null.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            //Prepare Tar list
            Tar = new MvxObservableCollection<TarModel>
            {
                new TarModel("tar", 100, SettingsService.Tar100),
                new TarModel("tar", 250, SettingsService.Tar250),
                new TarModel("tar", 500, SettingsService.Tar500),
                new TarModel("tar", 1000, SettingsService.Tar1000),
                new TarModel("tar", 1500, SettingsService.Tar1500),
                new TarModel("tar", 5000, SettingsService.Tar5000),
                new TarModel("tar", 10000, SettingsService.Tar10000),
                new TarModel("tar", 15000, SettingsService.Tar15000),
                new TarModel("tar", 50000, SettingsService.Tar50000)
            };

            //Prepare Rare Tar list
            RareTar = new MvxObservableCollection<TarModel>
            {
                new TarModel("rare_tar", 250, SettingsService.RareTar250),
                new TarModel("rare_tar", 750, SettingsService.RareTar750),
                new TarModel("rare_tar", 1000, SettingsService.RareTar1000),
                new TarModel("rare_tar", 2500, SettingsService.RareTar2500),
                new TarModel("rare_tar", 5000, SettingsService.RareTar5000),
                new TarModel("rare_tar", 7500, SettingsService.RareTar7500),
                new TarModel("rare_tar", 10000, SettingsService.RareTar10000),
                new TarModel("rare_tar", 15000, SettingsService.RareTar15000),
                new TarModel("rare_tar", 50000, SettingsService.RareTar50000)
            };

            //Prepare Epic Tar list
            EpicTar = new MvxObservableCollection<TarModel>
            {
                new TarModel("epic_tar", 500, SettingsService.EpicTar500),
                new TarModel("epic_tar", 1250, SettingsService.EpicTar1250),
                new TarModel("epic_tar", 1500, SettingsService.EpicTar1500),
                new TarModel("epic_tar", 5000, SettingsService.EpicTar5000),
                new TarModel("epic_tar", 10000, SettingsService.EpicTar10000),
                new TarModel("epic_tar", 15000, SettingsService.EpicTar15000),
                new TarModel("epic_tar", 50000, SettingsService.EpicTar50000)
            };

            //Calc
            Calculate();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Weights each tier's sum of Count times Value: plain tar counts once, rare tar 1.5 times
        /// and epic tar twice. Example: one 100 tar, one 250 rare tar and one 500 epic tar give 100
        /// + 375 + 1000 = 1475.
        /// </summary>
        private void Calculate()
        {
            //Calculate
            var result = Tar.Sum(x => x.Count * x.Value);
            // The rare sum is scaled as a floating value and cast to long, which drops any
            // fraction. Every rare value here is a multiple of 250, so 1.5 times the sum stays
            // whole.
            result += (long)(RareTar.Sum(x => x.Count * x.Value) * 1.5);
            result += EpicTar.Sum(x => x.Count * x.Value) * 2;
            //Result
            Result = result.ToNumberString();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The popup is shown inside ProcessIsBusy and prefilled with the item's current count, or
        /// left empty when that count is zero. Its callback runs when the user saves.
        /// </summary>
        public IMvxAsyncCommand<TarModel> SelectTarCommand => _selectTarCommand ?? (_selectTarCommand = new MvxAsyncCommand<TarModel>(async (tar) =>
        {
            // Logs the chosen item's StringValue before the popup opens.
            LogEvent(nameof(SelectTarCommand), "TAR_VALUE", tar.StringValue);

            await ProcessIsBusy(() =>
            {
                popupService.ShowInputPopup($"{GetTranslation(LanguageKey.InputCountOfYourTarBonuses)} [{tar.Value}]", GetTranslation(LanguageKey.Save), () =>
                {
                    //Save new count            
                    int.TryParse(popupService.InputText_1, out var newCount);
                    // int.TryParse leaves newCount at 0 when the input is empty or not a number,
                    // so such input resets this count to zero.
                    tar.Count = newCount;

                    // Every stored count is rewritten, not only the edited one, and each is looked
                    // up by a fixed index. These positions must match the order in which
                    // ViewAppearing builds the lists (9 tar, 9 rare, 7 epic). If they drift,
                    // counts are saved under the wrong denomination.
                    SettingsService.Tar100 = Tar[0].Count;
                    SettingsService.Tar250 = Tar[1].Count;
                    SettingsService.Tar500 = Tar[2].Count;
                    SettingsService.Tar1000 = Tar[3].Count;
                    SettingsService.Tar1500 = Tar[4].Count;
                    SettingsService.Tar5000 = Tar[5].Count;
                    SettingsService.Tar10000 = Tar[6].Count;
                    SettingsService.Tar15000 = Tar[7].Count;
                    SettingsService.Tar50000 = Tar[8].Count;
                    SettingsService.RareTar250 = RareTar[0].Count;
                    SettingsService.RareTar750 = RareTar[1].Count;
                    SettingsService.RareTar1000 = RareTar[2].Count;
                    SettingsService.RareTar2500 = RareTar[3].Count;
                    SettingsService.RareTar5000 = RareTar[4].Count;
                    SettingsService.RareTar7500 = RareTar[5].Count;
                    SettingsService.RareTar10000 = RareTar[6].Count;
                    SettingsService.RareTar15000 = RareTar[7].Count;
                    SettingsService.RareTar50000 = RareTar[8].Count;
                    SettingsService.EpicTar500 = EpicTar[0].Count;
                    SettingsService.EpicTar1250 = EpicTar[1].Count;
                    SettingsService.EpicTar1500 = EpicTar[2].Count;
                    SettingsService.EpicTar5000 = EpicTar[3].Count;
                    SettingsService.EpicTar10000 = EpicTar[4].Count;
                    SettingsService.EpicTar15000 = EpicTar[5].Count;
                    SettingsService.EpicTar50000 = EpicTar[6].Count;

                    //Calculate
                    Calculate();

                    //Show ad
                    TryShowAd();

                }, InputType.Number, tar.Count > 0 ? tar.Count.ToString() : string.Empty);
            });
        }));

        /// <summary>
        /// Each toggle flips one tier's flag inside ProcessIsBusy; the flag's setter then updates
        /// that tier's arrow icon too.
        /// </summary>
        public IMvxAsyncCommand ChangeTarVisibilityCommand => _changeTarVisibilityCommand ?? (_changeTarVisibilityCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent(nameof(ChangeTarVisibilityCommand));
            await ProcessIsBusy(() => IsTarVisible = !IsTarVisible);
        }));

        public IMvxAsyncCommand ChangeRareTarVisibilityCommand => _changeRareTarVisibilityCommand ?? (_changeRareTarVisibilityCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent(nameof(ChangeRareTarVisibilityCommand));
            await ProcessIsBusy(() => IsRareTarVisible = !IsRareTarVisible);
        }));

        public IMvxAsyncCommand ChangeEpicTarVisibilityCommand => _changeEpicTarVisibilityCommand ?? (_changeEpicTarVisibilityCommand = new MvxAsyncCommand(async () =>
        {
            LogEvent(nameof(ChangeEpicTarVisibilityCommand));
            await ProcessIsBusy(() => IsEpicTarVisible = !IsEpicTarVisible);
        }));

        /// <summary>
        /// Replaced as a whole in ViewAppearing. SetProperty raises a change notification so bound
        /// lists pick up the new collection.
        /// </summary>
        public MvxObservableCollection<TarModel> Tar
        {
            get => _tar;
            set => SetProperty(ref _tar, value);
        }

        public MvxObservableCollection<TarModel> RareTar
        {
            get => _rareTar;
            set => SetProperty(ref _rareTar, value);
        }

        public MvxObservableCollection<TarModel> EpicTar
        {
            get => _epicTar;
            set => SetProperty(ref _epicTar, value);
        }

        public bool IsTarVisible
        {
            get => _isTarVisible;
            set
            {
                SetProperty(ref _isTarVisible, value);
                // The icon is reassigned after the flag on every set, even when the flag's value
                // did not change.
                TarArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        public bool IsRareTarVisible
        {
            get => _isRareTarVisible;
            set
            {
                SetProperty(ref _isRareTarVisible, value);
                RareTarArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        public bool IsEpicTarVisible
        {
            get => _isEpicTarVisible;
            set
            {
                SetProperty(ref _isEpicTarVisible, value);
                EpicTarArrowIcon = value ? "ic_arrow_up" : "ic_arrow_down";
            }
        }

        public string Result
        {
            get => _result;
            set => SetProperty(ref _result, value);
        }

        public string TarArrowIcon
        {
            get => _tarArrowIcon;
            set => SetProperty(ref _tarArrowIcon, value);
        }

        public string RareTarArrowIcon
        {
            get => _rareTarArrowIcon;
            set => SetProperty(ref _rareTarArrowIcon, value);
        }

        public string EpicTarArrowIcon
        {
            get => _epicTarArrowIcon;
            set => SetProperty(ref _epicTarArrowIcon, value);
        }
        #endregion
    }
}
