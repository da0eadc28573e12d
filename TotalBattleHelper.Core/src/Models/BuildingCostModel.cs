/*
 * Holds the lumber, iron, stone and blueprint costs for one building level, and gives each a text
 * version that shows "-" instead of the cost while the entry is disabled.
 */
namespace TotalBattleHelper.Core.Models
{
    public class BuildingCostModel
    {
        public int Level { get; set; }

        public string Lumber { get; set; }

        public string Iron { get; set; }
        
        public string Stone { get; set; }

        public string Blueprints { get; set; }

        public string LumberText
        {
            get
            {
                return IsDisabled ? "-" : Lumber;
            }
        }

        public string IronText
        {
            get
            {
                return IsDisabled ? "-" : Iron;
            }
        }

        public string StoneText
        {
            get
            {
                return IsDisabled ? "-" : Stone;
            }
        }

        public string BlueprintsText
        {
            get
            {
                return IsDisabled ? "-" : Blueprints;
            }
        }

        public bool RequiredUnlockedApp { get; set; }
        
        /// <summary>
        /// Recomputed on every read from the static SettingsService flag, so the text properties
        /// follow the current unlock state. No change notification is raised, so a bound view only
        /// sees the change when it reads again.
        /// </summary>
        public bool IsDisabled
        {
            get { return !SettingsService.IsUnlockedApp && RequiredUnlockedApp; }
        }

        public BuildingCostModel()
        {
        }
    }
}
