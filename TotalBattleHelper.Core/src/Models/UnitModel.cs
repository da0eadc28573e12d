/*
 * Full stats for one unit, with change notification only on IsSelected. The category flags are
 * recomputed on each read by searching TroopType for substrings, and Cost uses those flags to pick
 * which of three capacity values applies.
 */
using MvvmCross.ViewModels;

namespace TotalBattleHelper.Core.Models
{
    public class UnitModel : MvxViewModel
    {
        private bool _isSelected;

        public int Id { get; set; }
        
        public string Name { get; set; }

        public string Icon { get; set; }

        public string Bonuses { get; set; }

        public string Type { get; set; }

        public string TroopType { get; set; }

        public string Tier { get; set; }

        public int Strength { get; set; }

        public int Health { get; set; }

        public int Leadership { get; set; }

        public int Dominance { get; set; }

        public int Authority { get; set; }

        public int Initiative { get; set; }

        public int FoodConsumption { get; set; }

        public int CarryingCapacity { get; set; }

        public int Speed { get; set; }

        /// <summary>
        /// ProfitModel uses this as the gold per lost unit when estimating revival cost.
        /// </summary>
        public int RevivalCostAfterAnAttack { get; set; }

        public int RevivalCostAfterDefending { get; set; }

        public double MeleeBonus { get; set; }

        public double RangedBonus { get; set; }

        public double MountedBonus { get; set; }

        public double SiegeEnginesBonus { get; set; }

        public double FortificationsBonus { get; set; }

        public double BeastsBonus { get; set; }

        /// <summary>
        /// These are case-sensitive substring tests, so one TroopType can set several flags. For
        /// example, a value containing both "Mounted" and "Monster" makes IsMounted and IsMonster
        /// true.
        /// </summary>
        public bool IsRanged
        {
            get
            {
                return TroopType.Contains("Ranged");
            }
        }

        public bool IsMounted
        {
            get
            {
                return TroopType.Contains("Mounted");
            }
        }

        public bool IsMelee
        {
            get
            {
                return TroopType.Contains("Melee");
            }
        }

        public bool IsGuardsman
        {
            get
            {
                return TroopType.Contains("Guardsman");
            }
        }
        
        public bool IsSpecialist
        {
            get
            {
                return TroopType.Contains("Specialist");
            }
        }
        
        public bool IsEngineerCorps
        {
            get
            {
                return TroopType.Contains("EngineerCorps");
            }
        }

        public bool IsMonster
        {
            get
            {
                return TroopType.Contains("Monster");
            }
        }

        public bool IsMercenary
        {
            get
            {
                return TroopType.Contains("Mercenary");
            }
        }

        public bool IsScout
        {
            get
            {
                return TroopType.Contains("Scout");
            }
        }

        /// <summary>
        /// Monster is checked before Mercenary, so a troop type that matches both costs Dominance,
        /// and one that matches neither costs Leadership. For example, Leadership 4, Dominance 10
        /// and a TroopType containing "Monster" give 10.
        /// </summary>
        public int Cost
        {
            get
            {
                if (IsMonster)
                {
                    return Dominance;
                }
                else if (IsMercenary)
                {
                    return Authority;
                }

                return Leadership;
            }
        }

        /// <summary>
        /// SetProperty raises notification only when the stored value actually changes.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
