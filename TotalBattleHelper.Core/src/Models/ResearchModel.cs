/*
 * Turns a ResearchItem into a row of ten level cells plus a total, or into dashes when the entry
 * needs the unlocked app and the app is locked.
 */
namespace TotalBattleHelper.Core.Models
{
    public class ResearchModel
    {
        public string Name { get; set; }

        public string Level_1 { get; set; }

        public string Level_2 { get; set; }

        public string Level_3 { get; set; }

        public string Level_4 { get; set; }

        public string Level_5 { get; set; }

        public string Level_6 { get; set; }

        public string Level_7 { get; set; }

        public string Level_8 { get; set; }

        public string Level_9 { get; set; }

        public string Level_10 { get; set; }

        public string Total { get; set; }

        public bool RequiredUnlockedApp { get; set; }

        public bool IsDisabled { get; set; }

        public ResearchModel(ResearchItem researchItem)
        {
            Name = researchItem.Name;
            // Checked once against the static flag, so unlocking the app later does not refresh an
            // existing instance.
            IsDisabled = researchItem.RequiredUnlockedApp && !SettingsService.IsUnlockedApp;

            if (IsDisabled)
            {
                // Total is not assigned on this path and stays null.
                Level_10 = Level_9 = Level_8 = Level_7 = Level_6 = Level_5 = Level_4 = Level_3 = Level_2 = Level_1 = "-";
                return;
            }

            // Eleven entries are read as levels 1 to 10 followed by the total. Only each pair's
            // Value is used and the keys are ignored.
            if (researchItem.Levels.Count == 11)
            {
                Level_1 = researchItem.Levels[0].Value;
                Level_2 = researchItem.Levels[1].Value;
                Level_3 = researchItem.Levels[2].Value;
                Level_4 = researchItem.Levels[3].Value;
                Level_5 = researchItem.Levels[4].Value;
                Level_6 = researchItem.Levels[5].Value;
                Level_7 = researchItem.Levels[6].Value;
                Level_8 = researchItem.Levels[7].Value;
                Level_9 = researchItem.Levels[8].Value;
                Level_10 = researchItem.Levels[9].Value;
                Total = researchItem.Levels[10].Value;
            }
            else
            {
                // Any other count uses only the first entry, shown as both level 1 and the total.
                // An empty list throws here at index 0.
                Total = Level_1 = researchItem.Levels[0].Value;
                Level_10 = Level_9 = Level_8 = Level_7 = Level_6 = Level_5 = Level_4 = Level_3 = Level_2 = "-";
            }
        }
    }
}
