/*
 * Checks how research and building cost models show their values: a row that needs the unlocked
 * app shows "-" until the purchase command on the unlock tab has run, and a row that does not need
 * it shows its values at once. The first test depends on its order of steps, because the test
 * billing must be set before the unlock command runs. The other two tests check a research row
 * with a single value and the folding of Polish letters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.ViewModels;
using Xunit;

namespace TotalBattleHelper.Core.Tests
{
    public class ModelRulesTests
    {
        /// <summary>
        /// Keys the levels "1", "2", … in the order given, so Research(false, "5%") holds the one
        /// pair ("1", "5%").
        /// </summary>
        private static ResearchItem Research(bool required, params string[] levels) => new ResearchItem
        {
            Name = "Row",
            RequiredUnlockedApp = required,
            Levels = levels.Select((x, i) => new KeyValuePair<string, string>((i + 1).ToString(), x)).ToList()
        };

        [Fact]
        public async Task LockedRowsShowDashUntilThePurchaseUnlocksTheApp()
        {
            using var app = await TestApp.StartAtMainMenu();
            // The values run 100 to 1100, so Level_10 reads "1000". The unlocked Total equals the
            // eleventh value, 1100.
            var levels = Enumerable.Range(1, 11).Select(x => (x * 100).ToString()).ToArray();
            // The same cost object is read before and after the purchase, and its text changes, so
            // the texts are worked out when they are read and not when the object is built.
            var cost = new BuildingCostModel { Level = 30, Lumber = "1K", Iron = "2K", Stone = "3K", Blueprints = "4", RequiredUnlockedApp = true };

            var locked = new ResearchModel(Research(true, levels));
            Assert.Equal(new[] { "-", "-", "-" }, new[] { locked.Level_1, locked.Level_10, cost.LumberText });
            Assert.Null(locked.Total);
            Assert.Equal("100", new ResearchModel(Research(false, levels)).Level_1);

            // The purchase goes through the test store. TestApp.Dispose puts the unpaid billing
            // back for the next test.
            CrossInAppBilling.Current = new TestBilling();
            await app.Tab<UnlockAppViewModel>().UnlockCommand.ExecuteAsync();

            // A new model is built after the unlock, while the cost object from before the
            // purchase is reused.
            var unlocked = new ResearchModel(Research(true, levels));
            Assert.Equal(new[] { "100", "1000", "1100" }, new[] { unlocked.Level_1, unlocked.Level_10, unlocked.Total });
            Assert.Equal(new[] { "1K", "2K", "3K", "4" }, new[] { cost.LumberText, cost.IronText, cost.StoneText, cost.BlueprintsText });
        }

        [Fact]
        public void ResearchRowWithOneValueShowsItAsFirstLevelAndTotal()
        {
            var model = new ResearchModel(Research(false, "5%"));

            // With one value, that value is both Level_1 and Total, and the levels that have no
            // value show "-".
            Assert.Equal(new[] { "5%", "5%", "-", "-" }, new[] { model.Level_1, model.Total, model.Level_2, model.Level_10 });
        }

        [Fact]
        public void PolishLettersAreFolded()
        {
            // The capital Z comes out lower-case as well.
            Assert.Equal("zazolc gesla jazn", "Zażółć gęślą jaźń".RemovePolishChars());
        }
    }
}
