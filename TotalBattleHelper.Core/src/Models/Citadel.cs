/*
 * Plain data holder for one citadel: display strings for name, icon, experience, valor points,
 * master coins and vulnerability, plus its level, squad type and creature entries.
 */
using System.Collections.Generic;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.Models
{
    public class Citadel
    {
        public string Name { get; set; }

        public string Icon { get; set; }

        public string Experience { get; set; }

        public string ValorPoints { get; set; }

        public string MasterCoins { get; set; }

        public string Vulnerability { get; set; }

        public int Level { get; set; }

        public Enums.SquadType Type { get; set; }

        /// <summary>
        /// Each entry pairs a creature Id with a Count, not full creature stats.
        /// </summary>
        public List<SquadCreature> Creatures { get; set; }
    }
}
