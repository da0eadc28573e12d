/*
 * Shows one creature's stats after MvvmCross passes in a CreatureModel. Prepare turns the model
 * into bindable values: numbers become culture-formatted strings, and the type text has its
 * English keywords swapped for translated labels. Leadership and initiative stay as ints. Every
 * property raises change notifications through SetProperty.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CreatureDetailsViewModel : BaseViewModel, IMvxViewModel<CreatureModel>
    {
        private string                                      _name;
        private string                                      _icon;
        private string                                      _tier;
        private string                                      _bonuses;
        private string                                      _type;
        private string                                      _count;
        private string                                      _strength;
        private string                                      _health;
        private int                                         _leadership;
        private int                                         _initiative;

        #region Constructors

        public CreatureDetailsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Called by MvvmCross with the navigation parameter before the view binds; each call
        /// overwrites every displayed value.
        /// </summary>
        public void Prepare(CreatureModel creature)
        {
            Name       = creature.Name;
            Icon       = creature.Icon;
            Tier       = creature.Tier;
            Bonuses    = GetBonuses(creature.Bonuses);
            Type       = GetType(creature.Type);
            // "N0" formats with group separators and no decimals in the current culture; 1234567
            // becomes "1,234,567" under en-US.
            Count      = creature.Count.ToString("N0");
            Strength   = creature.Strength.ToString("N0");
            Health     = creature.Health.ToString("N0");
            // Leadership and Initiative are passed to the view unformatted, as ints.
            Leadership = creature.Leadership;
            Initiative = creature.Initiative;
        }

        /// <summary>
        /// An overload that takes a string, so it sits beside object.GetType() and does not replace
        /// it. Each Replace swaps every case-sensitive match of one English word for its
        /// translation, and any text that matches no keyword is left as it is. For example, "Melee,
        /// Undead" becomes the MeleeUnit and Undead translations joined by the same ", ". The
        /// replacements run in the order written, and a null type throws before any of them runs.
        /// </summary>
        private string GetType(string type)
        {
            return type.Replace("Melee", GetTranslation(Enums.LanguageKey.MeleeUnit))
                       .Replace("Ranged", GetTranslation(Enums.LanguageKey.RangedUnit))
                       .Replace("Mounted", GetTranslation(Enums.LanguageKey.Rider))
                       .Replace("Flying", GetTranslation(Enums.LanguageKey.FlyingUnit))
                       .Replace("Undead", GetTranslation(Enums.LanguageKey.Undead))
                       .Replace("Elves", GetTranslation(Enums.LanguageKey.Elf))
                       .Replace("Cursed", GetTranslation(Enums.LanguageKey.Cursed))
                       .Replace("Barbarian", GetTranslation(Enums.LanguageKey.Barbarian))
                       .Replace("Demon", GetTranslation(Enums.LanguageKey.Inferno))
                       .Replace("Beast", GetTranslation(Enums.LanguageKey.Beast))
                       .Replace("Elemental", GetTranslation(Enums.LanguageKey.Elemental))
                       .Replace("Dragon", GetTranslation(Enums.LanguageKey.Dragon))
                       .Replace("Giant", GetTranslation(Enums.LanguageKey.Giant))
                       .Replace("Fortification", GetTranslation(Enums.LanguageKey.Fortification))
                       .Replace("Engineer corps", GetTranslation(Enums.LanguageKey.EngineerCorps));
        }

        #endregion

        #region Bindings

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

        public string Tier
        {
            get => _tier;
            set => SetProperty(ref _tier, value);
        }

        public string Bonuses
        {
            get => _bonuses;
            set => SetProperty(ref _bonuses, value);
        }

        public string Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public string Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public string Strength
        {
            get => _strength;
            set => SetProperty(ref _strength, value);
        }

        public string Health
        {
            get => _health;
            set => SetProperty(ref _health, value);
        }

        public int Leadership
        {
            get => _leadership;
            set => SetProperty(ref _leadership, value);
        }

        public int Initiative
        {
            get => _initiative;
            set => SetProperty(ref _initiative, value);
        }

        #endregion
    }
}
