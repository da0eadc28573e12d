/*
 * Plain data holder for one crypt: name, icon and background strings, its level and crypt type,
 * and a list of integer item ids.
 */
using System.Collections.Generic;
using TotalBattleHelper.Core;

namespace TotalBattleHelper.Core.Models
{
    public class Crypt
    {
        public string Name { get; set; }

        public string Icon { get; set; }

        public string Background { get; set; }

        public int Level { get; set; }

        public Enums.CryptType Type { get; set; }

        public List<int> ItemsIds { get; set; }
    }
}
