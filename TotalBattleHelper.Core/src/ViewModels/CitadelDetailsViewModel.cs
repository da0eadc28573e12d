/*
 * Shows the details of one citadel that was passed in through MvvmCross navigation, and lets the
 * user open any of its creatures. MvvmCross calls Prepare with the CitadelModel before the view
 * binds. Prepare copies the model's values into bindable string properties and builds the creature
 * list. A creature tapped in that list goes through ShowCreatureInfoCommand, which navigates to
 * CreatureDetailsViewModel with that creature as its parameter.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CitadelDetailsViewModel : BaseViewModel, IMvxViewModel<CitadelModel>
    {
        private IMvxAsyncCommand<CreatureModel>                         _showCreatureInfoCommand;
        private MvxObservableCollection<CreatureModel>                 _creatures;
        private string                                                  _name;
        private string                                                  _icon;
        private string                                                  _experience;
        private string                                                  _valorPoints;
        private string                                                  _vulnerability;
        private string                                                  _masterCoins;

        #region Constructors

        public CitadelDetailsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Runs once per navigation with the parameter given to Navigate. Each setter except
        /// Vulnerability goes through SetProperty, so bound views get a change notice for those
        /// values.
        /// </summary>
        public void Prepare(CitadelModel citadel)
        {
            // Puts the level in front of the name; a level of 10 and a name of "Gnome Workshop"
            // give "Lvl. 10 Gnome Workshop".
            Name          = $"Lvl. {citadel.Level} {citadel.Name}";
            Icon          = citadel.Icon;
            Experience    = citadel.Experience;
            ValorPoints   = citadel.ValorPoints;
            MasterCoins   = citadel.MasterCoins;
            _vulnerability = citadel.Vulnerability;

            // Copies the model's creatures into a new observable collection and replaces any
            // earlier one, so the list shown follows this citadel only.
            Creatures = new MvxObservableCollection<CreatureModel>(citadel.Creatures);
        }

        #endregion

        #region Bindings

        public IMvxAsyncCommand<CreatureModel> ShowCreatureInfoCommand
        {
            // The command is created on the first read and cached in the field, so bindings
            // reading the property again get the same instance.
            get => _showCreatureInfoCommand ?? (_showCreatureInfoCommand = new MvxAsyncCommand<CreatureModel>(async creature =>
            {
                LogEvent(nameof(ShowCreatureInfoCommand));

                await ProcessIsBusy(async () =>
                {
                    // The creature becomes the parameter that CreatureDetailsViewModel.Prepare
                    // receives.
                    await NavigationService.Navigate<CreatureDetailsViewModel, CreatureModel>(creature);
                });
            }));
        }

        public MvxObservableCollection<CreatureModel> Creatures
        {
            get => _creatures;
            set => SetProperty(ref _creatures, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string Experience
        {
            get => _experience;
            set => SetProperty(ref _experience, value);
        }

        public string ValorPoints
        {
            get => _valorPoints;
            set => SetProperty(ref _valorPoints, value);
        }

        public string Vulnerability
        {
            get => _vulnerability;
            set => SetProperty(ref _vulnerability, value);
        }

        public string MasterCoins
        {
            get => _masterCoins;
            set => SetProperty(ref _masterCoins, value);
        }

        #endregion
    }
}
