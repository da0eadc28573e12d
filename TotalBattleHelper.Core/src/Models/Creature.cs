/*
 * Plain data holder for one creature's stats: identity and display strings, integer strength,
 * health, leadership and initiative, and double bonuses for melee, ranged, mounted and flying.
 */
namespace TotalBattleHelper.Core.Models
{
    public class Creature
    {
        public int Id { get; set; }

        public string Icon { get; set; }

        public string Name { get; set; }

        public string Bonuses { get; set; }

        public string Type { get; set; }

        public string Tier { get; set; }

        public int Strength { get; set; }

        public int Health { get; set; }

        public int Leadership { get; set; }

        public int Initiative { get; set; }

        public double MeleeBonus { get; set; }

        public double RangedBonus { get; set; }

        public double MountedBonus { get; set; }

        public double FlyingBonus { get; set; }
    }
}
