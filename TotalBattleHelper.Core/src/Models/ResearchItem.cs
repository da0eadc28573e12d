/*
 * Raw research entry: a name, a flag for whether it needs the unlocked app, and level entries
 * stored as string key/value pairs.
 */
using System.Collections.Generic;

namespace TotalBattleHelper.Core.Models
{
    public class ResearchItem
    {
        public string Name { get; set; }

        public bool RequiredUnlockedApp { get; set; }

        public List<KeyValuePair<string, string>> Levels { get; set; }
    }
}
