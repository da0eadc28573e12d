/*
 * Checks the rules the calculators apply. The profit model is fed a built squad and two guard
 * units, and the test checks its losses, army size, valor and the dashes it shows for a high
 * squad. The doomsday and production calculators are opened through the main menu tab and driven
 * through their commands. Those tests check each refused input by the toast that TestApp reads
 * from the console output, and then check a result that is accepted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Localization;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.ViewModels;
using Xunit;

namespace TotalBattleHelper.Core.Tests
{
    /// <summary>
    /// The rules the calculators rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Both stacks together give 5000 + 1000 strength and 10000 + 2500 health. "1.5K" is the
        /// valor that the profit model reads as 1500.
        /// </summary>
        private static SquadModel Squad(int level, string main, string support)
        {
            var squad = new SquadModel(new Squad { Name = "Test", Level = level, Main = main, Support = support, ValorPoints = "1.5K", SecondEnemyBonus = 20 });
            squad.Creatures.Add(new CreatureModel(new Creature { Strength = 50, Health = 100 }, new SquadCreature { Count = 100 }));
            squad.Creatures.Add(new CreatureModel(new Creature { Strength = 20, Health = 50 }, new SquadCreature { Count = 50 }));
            return squad;
        }

        private static List<UnitMod> Guards() => new List<UnitMod>
        {
            new UnitMod(new UnitModel { TroopType = "Guardsman Ranged", Health = 10, Strength = 10, Leadership = 1, RevivalCostAfterAnAttack = 1 }, 0, 0),
            new UnitMod(new UnitModel { TroopType = "Guardsman Melee", Health = 60, Strength = 30, MeleeBonus = 0.5, Leadership = 2, RevivalCostAfterAnAttack = 10 }, 0.2, 0.1)
        };

        [Fact]
        public async Task ProfitModelComputesArmyLossesAndValorForTheMatchingGuardsAndLocksHighSquads()
        {
            // Start is enough here, because only the text provider from the IoC container is
            // needed and not the main menu.
            using var app = await TestApp.Start();
            var textProvider = Mvx.IoCProvider.Resolve<IMvxTextProvider>();

            var profit = new ProfitModel(Squad(20, "Melee", "Melee"), Guards(), textProvider);

            // Losses (5000 + 1000 x 1.2) / (60 x 1.2) and 1200 / 72; army 10000 / (30 x 1.6) + 86.
            Assert.Equal((86L, 16L, 295L, 590L, 510L), (profit.LossesNoInitiative, profit.LossesYesInitiative, profit.MinArmySize, profit.LeadershipRequired, profit.GoldToRevive));
            Assert.Equal(1500, profit.Valor);
            // 2.9 matches 1500 valor over 510 revive gold, about 2.94, to one decimal.
            Assert.Equal(2.9, profit.ValorPerGoldFactor);
            // The lower loss figure (16) comes from LossesYesInitiative and the higher one (86)
            // from LossesNoInitiative.
            Assert.Equal(("Ranged", "16", "86"), (profit.UnitTypeToBringText, profit.MinLosses, profit.MaxLosses));
            Assert.Equal(Color.FromArgb(32, 169, 32), profit.BackgroundColor);

            // A level-26 squad shows "-" in every text field, which is the lock on high squads
            // named in the test.
            var locked = new ProfitModel(Squad(26, "Melee", "Ranged"), Guards(), textProvider);
            Assert.Equal(new[] { "-", "-", "-", "-", "-" }, new[] { locked.UnitTypeToBringText, locked.MinArmySizeText, locked.MinLosses, locked.LeadershipRequiredText, locked.ValorPerGoldFactorText });
        }

        [Fact]
        public async Task DoomsdayChecksSelectionCapsAndMinimumsThenSpendsTheWholeLimit()
        {
            using var app = await TestApp.StartAtMainMenu();
            var doomsday = await app.Open<DoomsDayViewModel>(() => app.Tab<CalculatorsViewModel>().ShowDoomsdayCalculatorCommand.ExecuteAsync());

            // Continue with nothing selected is refused with a toast and does not move on.
            await doomsday.ContinueCommand.ExecuteAsync();
            Assert.Equal("Please select units to continue", app.Toasts.Last());

            // Five selects leave only four units, and the last toast explains the cap.
            foreach (var unit in doomsday.Troops.Take(5))
            {
                await doomsday.SelectUnitCommand.ExecuteAsync(unit);
            }
            Assert.Equal(4, doomsday.SelectedTroops.Count);
            Assert.Equal("While the app is locked you can pick at most 4 units of this kind", app.Toasts.Last());
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Troops[3]);
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Troops[2]);

            // 9999 is one short of the 10000 minimum that the toast reports.
            doomsday.Leadership = "9999";
            await doomsday.ContinueCommand.ExecuteAsync();
            Assert.Equal("The minimum leadership is 10000", app.Toasts.Last());
            // After a mercenary is added and leadership is 10001, the check moves on to authority.
            // A second select on the same mercenary then lets Continue pass.
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Mercenaries[0]);
            doomsday.Leadership = "10001";
            await doomsday.ContinueCommand.ExecuteAsync();
            Assert.Equal("The minimum authority is 5000", app.Toasts.Last());
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Mercenaries[0]);

            // Run also waits for what the ad handler started, so the result screen is the current
            // one when it is read.
            await app.Run(doomsday.ContinueCommand.ExecuteAsync());
            var troops = app.Screen<DoomsDayResultViewModel>().Troops;
            // The leadership of 10001 is spent in full, down to the last point.
            Assert.Equal(10001, troops.Sum(x => x.Count * x.Cost));
            // Strength is spread evenly: no two totals differ by more than the strength of the
            // strongest unit.
            Assert.True(troops.Max(x => x.TotalStrength) - troops.Min(x => x.TotalStrength) <= troops.Max(x => x.Strength));
        }

        [Fact]
        public async Task ProductionRejectsWrongInputAndAddsTheBonus()
        {
            // With the invariant culture, "12.5" is parsed with a dot as the decimal point.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            using var app = await TestApp.StartAtMainMenu();
            var production = await app.Open<CalcProductionViewModel>(() => app.Tab<CalculatorsViewModel>().ShowProductionCalculatorCommand.ExecuteAsync());
            production.SelectedResource = production.Resources[3];
            await production.ShowSelectBuildingViewCommand.ExecuteAsync();

            var toasts = new List<string>();
            // Each pair is refused in turn: an empty level, 0, 46, and then a count of 25 at level
            // 45. The last toast after each try is kept.
            foreach (var (level, count) in new[] { ("", "1"), ("0", "1"), ("46", "1"), ("45", "25") })
            {
                (production.Level, production.Count) = (level, count);
                await production.AddBuildingCommand.ExecuteAsync();
                toasts.Add(app.Toasts.Last());
            }
            Assert.Equal(new[] { "Incorrect data entered", "The level should be in the range 1 - 45", "The level should be in the range 1 - 45", "The maximum amount is 24" }, toasts);
            // None of the refused inputs added a building.
            Assert.Empty(production.Buildings);

            // A level that throws leaves the command working; a bonus that fails the total adds nothing.
            (production.Level, production.Count) = ("abc", "1");
            await Assert.ThrowsAsync<FormatException>(() => production.AddBuildingCommand.ExecuteAsync());
            (production.Level, production.Count, production.AdditionalBonus) = ("45", "24", ".");
            await production.AddBuildingCommand.ExecuteAsync();
            Assert.Equal("Incorrect data entered", app.Toasts.Last());
            Assert.Empty(production.Buildings);

            production.AdditionalBonus = "12.5";
            await production.AddBuildingCommand.ExecuteAsync();
            // 24 x (80 + 45 x 30) = 34 320, and 12.5 % more.
            Assert.Equal("Production: 38610 / h", production.Result);
            // The list holds only the accepted building, and adding it closes the building picker.
            Assert.Single(production.Buildings);
            Assert.False(production.IsSelectBuildingVisible);
        }
    }
}
