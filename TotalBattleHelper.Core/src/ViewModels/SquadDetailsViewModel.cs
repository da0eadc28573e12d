/*
 * Shows one squad's details and lets the user open any of its creatures, using a SquadModel passed
 * in by navigation. Prepare fills bindable properties and translates the squad type. IsDisabled
 * depends on the unlock setting and on the squad level. Prepare uses it to replace the
 * vulnerability text with a translated Blocked label. ShowCreatureInfoCommand navigates to
 * CreatureDetailsViewModel with the tapped creature.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class SquadDetailsViewModel : BaseViewModel, IMvxViewModel<SquadModel>
    {
        private IMvxAsyncCommand<CreatureModel>                         _showCreatureInfoCommand;
        private MvxObservableCollection<CreatureModel>                 _creatures;
        private string                                                  _name;
        private string                                                  _icon;
        private string                                                  _experience;
        private string                                                  _valorPoints;
        private string                                                  _vulnerability;
        private string                                                  _type;
        private int                                                     _level;

        /// <summary>
        /// Worked out again on every read. With the app not unlocked, a level of 25 gives false and
        /// 26 gives true. When the app is unlocked, it is always false. Changes to it raise no
        /// change notice of their own.
        /// </summary>
        public bool IsDisabled => !SettingsService.IsUnlockedApp && Level > 25;

        #region Constructors

        public SquadDetailsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// MvvmCross calls this with the navigation parameter before the view binds. The order of
        /// steps matters here.
        /// </summary>
        public void Prepare(SquadModel squad)
        {
            Name           = squad.Name;
            Icon           = squad.Icon;
            Experience     = squad.Experience;
            ValorPoints    = squad.ValorPoints;
            Type           = GetType(squad.Type);
            // Level must be set before the next line, because IsDisabled reads Level; set after,
            // IsDisabled would still see the old value.
            Level          = squad.Level;
            // When the squad is disabled, the real vulnerability text is never stored, so only the
            // Blocked label can be shown.
            _vulnerability = IsDisabled ? GetTranslation(Enums.LanguageKey.Blocked) : squad.Vulnerability;

            Creatures = new MvxObservableCollection<CreatureModel>(squad.Creatures);
        }

        /// <summary>
        /// Maps each of the three known squad types to its translated label. Any other value gives
        /// an empty string.
        /// </summary>
        private string GetType(Enums.SquadType type)
        {
            switch (type)
            {
                case Enums.SquadType.Common:  return GetTranslation(Enums.LanguageKey.Common);
                case Enums.SquadType.Rare:    return GetTranslation(Enums.LanguageKey.Rare);
                case Enums.SquadType.Heroic:  return GetTranslation(Enums.LanguageKey.Heroic);
                default: return string.Empty;
            }
        }

        #endregion
        
        #region Bindings

        public IMvxAsyncCommand<CreatureModel> ShowCreatureInfoCommand
        {
            // Created on the first read and cached, so every binding shares one command instance.
            get => _showCreatureInfoCommand ?? (_showCreatureInfoCommand = new MvxAsyncCommand<CreatureModel>(async creature =>
            {
                LogEvent(nameof(ShowCreatureInfoCommand), "CREATURE_NAME", creature.Name);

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

        public string Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public int Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        #endregion
    }
}
