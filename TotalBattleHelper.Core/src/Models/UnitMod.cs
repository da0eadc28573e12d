/*
 * Pairs a unit with health and strength modifiers. ProfitModel applies each one as a factor of
 * (mod + 1), so 0.5 raises the stat by half.
 */
namespace TotalBattleHelper.Core.Models
{
    public class UnitMod
    {
        public UnitModel Unit { get; set; }

        public double HealthMod { get; set; }

        public double StrengthMod { get; set; }

        public UnitMod(UnitModel unit, double healthMod, double strengthMod)
        {
            Unit = unit;
            HealthMod = healthMod;
            StrengthMod = strengthMod;
        }
    }
}
