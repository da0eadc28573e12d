/*
 * Plain data holder for one squad as loaded: display strings, main and support type names, a
 * second-enemy bonus percentage, level, squad type and creature id/count entries.
 */
using System.Collections.Generic;
using TotalBattleHelper.Core;

namespace TotalBattleHelper.Core.Models
{
    public class Squad
    {
        public string Name { get; set; }

        public string Icon { get; set; }

        public string Experience { get; set; }

        public string ValorPoints { get; set; }

        public string Vulnerability { get; set; }

        public string Main { get; set; }

        public string Support { get; set; }

        public int SecondEnemyBonus { get; set; }

        public int Level { get; set; }

        public Enums.SquadType Type { get; set; }

        public List<SquadCreature> Creatures { get; set; }
    }
}
