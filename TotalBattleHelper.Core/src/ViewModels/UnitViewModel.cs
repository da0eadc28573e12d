/*
 * Detail screen for one unit. MvvmCross passes a UnitModel to Prepare, which copies its values
 * into bindable properties before the view model is initialized. Large numbers use the "N0"
 * format, which adds the culture's thousands separators and no decimals, so 1234567 shows as
 * "1,234,567" under an English culture. The leadership row shows one of three stats under a
 * matching label, chosen by whether the unit is a monster, a mercenary, or neither. Every property
 * raises change notifications through SetProperty.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class UnitViewModel : BaseViewModel, IMvxViewModel<UnitModel>
    {
        private string _name;
        private string _icon;
        private string _tier;
        private string _strength;
        private string _health;
        private string _leadershipText;
        /// <summary>
        /// Speed, Leadership and Initiative are kept as ints, while most of the other stats are
        /// stored already formatted as strings.
        /// </summary>
        private int _speed;
        private int _leadership;
        private int _initiative;
        private string _foodConsumption;
        private string _carryingCapacity;
        private string _revivalCostAfterAnAttack;
        private string _revivalCostAfterDefending;
        private string _bonuses;
        private string _type;

        public UnitViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        /// <summary>
        /// Runs once per navigation with the passed unit, which must not be null. Speed and
        /// Initiative stay numeric; the counts and costs become formatted strings that the view
        /// shows as given.
        /// </summary>
        public void Prepare(UnitModel unit)
        {
            Name = unit.Name;
            Icon = unit.Icon;
            Tier = unit.Tier;
            SetLeadership(unit);

            Strength = unit.Strength.ToString("N0");
            Health = unit.Health.ToString("N0");
            Speed = unit.Speed;
            Initiative = unit.Initiative;
            FoodConsumption = unit.FoodConsumption.ToString("N0");
            CarryingCapacity = unit.CarryingCapacity.ToString("N0");
            RevivalCostAfterAnAttack = unit.RevivalCostAfterAnAttack.ToString("N0");
            RevivalCostAfterDefending = unit.RevivalCostAfterDefending.ToString("N0");
            Type = unit.Type;
            Bonuses = GetBonuses(unit.Bonuses);
        }

        /// <summary>
        /// IsMonster is checked before IsMercenary, so a unit flagged as both is shown with
        /// Dominance. For example, a monster with Dominance 120 shows the translated "Dominance"
        /// label and the value 120.
        /// </summary>
        private void SetLeadership(UnitModel unit)
        {
            if (unit.IsMonster)
            {
                LeadershipText = GetTranslation(Enums.LanguageKey.Dominance);
                Leadership = unit.Dominance;
            }
            else if (unit.IsMercenary)
            {
                LeadershipText = GetTranslation(Enums.LanguageKey.Authority);
                Leadership = unit.Authority;
            }
            else
            {
                LeadershipText = GetTranslation(Enums.LanguageKey.Leadership);
                Leadership = unit.Leadership;
            }
        }

        #region Properties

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

        /// <summary>
        /// This label for the Leadership value changes with the unit kind, so a single row can show
        /// leadership, authority or dominance.
        /// </summary>
        public string LeadershipText
        {
            get => _leadershipText;
            set => SetProperty(ref _leadershipText, value);
        }

        public int Speed
        {
            get => _speed;
            set => SetProperty(ref _speed, value);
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

        public string FoodConsumption
        {
            get => _foodConsumption;
            set => SetProperty(ref _foodConsumption, value);
        }

        public string CarryingCapacity
        {
            get => _carryingCapacity;
            set => SetProperty(ref _carryingCapacity, value);
        }

        public string RevivalCostAfterAnAttack
        {
            get => _revivalCostAfterAnAttack;
            set => SetProperty(ref _revivalCostAfterAnAttack, value);
        }

        public string RevivalCostAfterDefending
        {
            get => _revivalCostAfterDefending;
            set => SetProperty(ref _revivalCostAfterDefending, value);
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
        #endregion
    }
}
