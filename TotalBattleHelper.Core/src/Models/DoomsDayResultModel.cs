/*
 * Turns a unit into a result row that also carries a count and a total strength equal to count
 * times strength.
 */
using MvvmCross.Localization;

namespace TotalBattleHelper.Core.Models
{
    public class DoomsDayResultModel : UnitModel
    {
        public string CountText { get; set; }

        public string TotalStrengthText { get; set; }

        public long Count { get; set; }

        public long TotalStrength
        {
            get
            {
                // Count is long, so the product stays long; for example, Count 1000 and Strength
                // 50 give 50000.
                return Count * Strength;
            }
        }

        /// <summary>
        /// Copies only name, icon, strength, leadership, dominance, authority and troop type, so
        /// the other UnitModel stats keep their defaults. Both labels are looked up by key once,
        /// here.
        /// </summary>
        public DoomsDayResultModel(UnitModel unit, IMvxTextProvider textProvider)
        {
            Name = unit.Name;
            Icon = unit.Icon;
            Strength = unit.Strength;
            Leadership = unit.Leadership;
            Dominance = unit.Dominance;
            Authority = unit.Authority;
            TroopType = unit.TroopType;

            CountText = textProvider.GetText(string.Empty, string.Empty, "Count");
            TotalStrengthText = textProvider.GetText(string.Empty, string.Empty, "TotalStrength");
        }
    }
}
