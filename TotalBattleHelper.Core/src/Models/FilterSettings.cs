/*
 * Holds fifteen on/off flags, one for each race, rarity or troop category used to filter lists. A
 * new instance starts with every flag on, so nothing is filtered out until a flag is cleared.
 */
namespace TotalBattleHelper.Core.Models
{
    public class FilterSettings
    {
        public bool IsBarbarianEnabled { get; set; }

        public bool IsUndeadEnabled { get; set; }

        public bool IsElfEnabled { get; set; }

        public bool IsCursedEnabled { get; set; }

        public bool IsInfernoEnabled { get; set; }

        public bool IsCommonEnabled { get; set; }

        public bool IsRareEnabled { get; set; }

        public bool IsHeroicEnabled { get; set; }

        public bool IsEpicEnabled { get; set; }

        public bool IsArenaEnabled { get; set; }

        public bool IsGuardsmenEnabled { get; set; }

        public bool IsSpecialistsEnabled { get; set; }

        public bool IsEngineerCorpsEnabled { get; set; }

        public bool IsMonstersEnabled { get; set; }

        public bool IsMercenariesEnabled { get; set; }

        public FilterSettings()
        {
            // This chained assignment sets all fifteen flags to true, and a flag missing from the
            // chain would start false.
            IsMercenariesEnabled = IsMonstersEnabled = IsEngineerCorpsEnabled = IsSpecialistsEnabled = IsGuardsmenEnabled = IsArenaEnabled = IsEpicEnabled = IsHeroicEnabled = IsRareEnabled = IsCommonEnabled = IsInfernoEnabled = IsCursedEnabled = IsElfEnabled = IsUndeadEnabled = IsBarbarianEnabled = true;
        }
    }
}
