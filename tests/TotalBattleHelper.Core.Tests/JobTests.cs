/*
 * Drives the app's view models through TestApp: each test starts the app at its first screen or at
 * the main menu, runs commands, and checks the screens shown, the toasts, the console output and
 * the stored settings. Popup answers are queued with Answer before the call that asks for them and
 * are used in order. SettingsService and CrossInAppBilling.Current are static, so what a test
 * stores is still there after Restart, which starts the app again over the same settings. Tests
 * that type decimal input first set the invariant culture so that "10.5" reads with a dot.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using Plugin.InAppBilling;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.ViewModels;
using Xunit;

namespace TotalBattleHelper.Core.Tests
{
    /// <summary>
    /// One test for each job of the app, driven from the start as a user does.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public async Task FirstStartAsksForConsentOnceAndStoresIt()
        {
            using var app = await TestApp.Start();
            var privacy = app.Screen<PrivacyViewModel>();

            // Continuing before the box is ticked must only toast the consent hint and store
            // nothing.
            await privacy.ContinueCommand.ExecuteAsync();
            Assert.Equal(app.Text(LanguageKey.ConsentContinueInfo), app.Toasts.Last());
            Assert.False(SettingsService.IsPrivacyConfirmed);

            privacy.IsPrivacyPolicyConfirmed = true;
            await privacy.ContinueCommand.ExecuteAsync();
            app.Screen<TotalBattleInfoViewModel>();
            // The consent screen must be gone from the presenter's screens, not left under the
            // next one.
            Assert.DoesNotContain(privacy, app.Host.Presenter.Screens);

            // The consent was stored, so a restart must open straight at the game info screen.
            using var next = await app.Restart();
            next.Screen<TotalBattleInfoViewModel>();
        }

        [Fact]
        public async Task GameInfoNeedsAConnectionThenOpensTheMainMenuLockedOrUnlockedByThePurchase()
        {
            using var app = await TestApp.Start();
            // Consent is stored before the restart so that the app opens at the game info screen.
            SettingsService.IsPrivacyConfirmed = true;
            using var started = await app.Restart();
            var info = started.Screen<TotalBattleInfoViewModel>();

            // With one failing connection check, the first Continue must stop at the network toast
            // and the second must pass.
            started.Helper.OfflineChecks = 1;
            await info.ContinueCommand.ExecuteAsync();
            Assert.Equal(started.Text(LanguageKey.NetworkRequired), started.Toasts.Last());

            await info.ContinueCommand.ExecuteAsync();
            Assert.IsType<MainViewModel>(started.Host.Presenter.Top);
            // While unpaid, the menu has four tabs, with the unlock tab third.
            Assert.Equal(new[] { "CalculatorsViewModel", "DataViewModel", "UnlockAppViewModel", "SettingsViewModel" }, started.Host.Presenter.Tabs.Select(x => x.GetType().Name));
            Assert.False(SettingsService.IsUnlockedApp);

            // Paid: the store holds the product, so Continue unlocks the app and the menu has no unlock tab.
            var store = new TestBilling();
            store.Owned.Add("small");
            CrossInAppBilling.Current = store;
            // The restart runs with the new billing because CrossInAppBilling.Current is static.
            using var paid = await app.Restart();
            // Continue checks the purchase, must store the unlock, and leaves the menu without the
            // unlock tab.
            await paid.Screen<TotalBattleInfoViewModel>().ContinueCommand.ExecuteAsync();
            Assert.True(SettingsService.IsUnlockedApp);
            Assert.Equal(new[] { "CalculatorsViewModel", "DataViewModel", "SettingsViewModel" }, paid.Host.Presenter.Tabs.Select(x => x.GetType().Name));
        }

        [Fact]
        public async Task PrivacyPolicyPageOpensWithItsAddressAndTitle()
        {
            using var app = await TestApp.Start();

            // The browser screen must come next, with the policy address and its English title.
            await app.Screen<PrivacyViewModel>().ShowPrivacyPolicyCommand.ExecuteAsync();

            var browser = app.Screen<BrowserViewModel>();
            Assert.Equal(Constants.PRIVACY_POLICY_URL, browser.Url);
            Assert.Equal("Privacy policy", browser.BrowserTitle);
        }

        [Fact]
        public async Task SquadsKillerListsCommonSquadsFromLevelElevenAndLocksThoseAboveTwentyFive()
        {
            // The invariant culture makes "10.5" parse with a dot and makes results format the
            // same on every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            using var app = await TestApp.StartAtMainMenu();
            var data = await app.Open<AceDataViewModel>(() => app.Tab<CalculatorsViewModel>().ShowAceCalculatorCommand.ExecuteAsync());
            // The chosen last tier and the typed bonus must both be stored in settings, as checked
            // below.
            data.SelectedMeleeTier = data.Tiers.Last();
            data.MeleeStrengthBonus = "10.5";
            // One answer for each of the three help popups opened next, so "[popup] Help" must
            // appear three times.
            app.Answer("1", "1", "1");
            await data.ShowRangedInfoCommand.ExecuteAsync();
            await data.ShowMeleeInfoCommand.ExecuteAsync();
            await data.ShowMountedInfoCommand.ExecuteAsync();
            // One toggle must leave melee hidden.
            await data.ChangeMeleeVisibilityCommand.ExecuteAsync();

            Assert.Equal(3, app.Output.ToString().Split("[popup] Help").Length - 1);
            Assert.Equal(("VII", "10.5", false), (SettingsService.AceMeleeTier, SettingsService.AceMeleeStrength, data.IsMeleeVisible));

            await app.Run(data.ContinueCommand.ExecuteAsync());
            // A bonus of 10.5 becomes the modifier 10.5 / 100 = 0.105, compared to six decimals.
            Assert.Equal(0.105, app.Screen<AceCalculatorViewModel>().Melee.StrengthMod, 6);
            var result = app.Screen<AceCalculatorViewModel>().Result;
            // Rows run 11, 15, then every five up to 35; above level 25 the army size shows "-",
            // and at or below it the valor-per-gold factor has a value.
            Assert.Equal(new[] { "11", "15", "20", "25", "30", "35" }, result.Select(x => x.Level));
            Assert.All(result.Where(x => int.Parse(x.Level) > 25), x => Assert.Equal("-", x.MinArmySizeText));
            Assert.All(result.Where(x => int.Parse(x.Level) <= 25), x => Assert.NotEqual("-", x.ValorPerGoldFactorText));

            // ShowInfo is awaited directly, not through a command, and must open the ace info
            // screen.
            await app.Screen<AceCalculatorViewModel>().ShowInfo();
            app.Screen<AceInfoViewModel>();
        }

        [Fact]
        public async Task ResearchTreeOpensItsTableWithLockedRows()
        {
            using var app = await TestApp.StartAtMainMenu();
            // There are ten unlock trees and four boost trees; the second boost tree is Economy.
            var types = await app.Open<ResearchTypeViewModel>(() => app.Tab<CalculatorsViewModel>().ShowResearchCalculatorCommand.ExecuteAsync());
            Assert.Equal((10, 4), (types.UnlockResearchTypes.Count, types.BoostResearchTypes.Count));

            await app.Run(types.SelectResearchTypeCommand.ExecuteAsync(types.BoostResearchTypes[1]));

            var research = app.Screen<ResearchViewModel>();
            Assert.Equal("Economy", research.Title);
            // The level 10 cost of the first row is written with a space between the thousands;
            // the single disabled row shows "-" at level 1.
            Assert.Equal("120 000", research.Research[0].Level_10);
            Assert.Equal("-", research.Research.Single(x => x.IsDisabled).Level_1);
        }

        [Fact]
        public async Task BuildingsAreSortedByNameAndOpenTheirCostTable()
        {
            using var app = await TestApp.StartAtMainMenu();
            var types = await app.Open<BuildingTypeViewModel>(() => app.Tab<CalculatorsViewModel>().ShowBuildingCostsCommand.ExecuteAsync());
            // Names must already be in the order OrderBy gives with the default string comparer of
            // the current culture.
            Assert.Equal(types.BuildingTypes.Select(x => x.Name).OrderBy(x => x), types.BuildingTypes.Select(x => x.Name));

            await app.Run(types.SelectBuildingTypeCommand.ExecuteAsync(types.BuildingTypes.First(x => x.Name == "Capitol")));

            var costs = app.Screen<BuildingsCostViewModel>();
            Assert.Equal("Capitol", costs.Title);
            // Capitol's first row needs 750 lumber, and its last row needs none, shown as "-".
            Assert.Equal("750", costs.BuildingsCosts[0].LumberText);
            Assert.Equal("-", costs.BuildingsCosts.Last().LumberText);
        }

        [Fact]
        public async Task CitadelWallsKillerCountsCatapultsAndKeepsTheBonus()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            using var app = await TestApp.StartAtMainMenu();
            var killer = await app.Open<CalcCitadelKillViewModel>(() => app.Tab<CalculatorsViewModel>().ShowCitadelKillCalculatorCommand.ExecuteAsync());

            // With no citadel or catapult chosen, the calculation must only toast "Error".
            await app.Run(killer.CalculateCommand.ExecuteAsync());
            Assert.Equal("Error", app.Toasts.Last());

            killer.SelectedCitadel = killer.Citadels[0];
            killer.SelectedCatapult = killer.Catapults[1];
            killer.AdditionalBonus = "20";
            await app.Run(killer.CalculateCommand.ExecuteAsync());
            // 500 000 / (180 x 0.8 x 20 + (180 + 36) x 20) = 69.4
            Assert.Equal("You need 70 catapults to destroy the walls", killer.Result);
            // The typed bonus must be stored in settings.
            Assert.Equal("20", SettingsService.CatapultBonus);
            killer.AdditionalBonus = "50.5";
            await app.Run(killer.CalculateCommand.ExecuteAsync());
            // With 50.5 the bonus part is 180 x 0.505 = 90.9, so 500 000 / (2 880 + 270.9 x 20) =
            // 60.3, which rounds up to 61, just as the 69.4 above gave 70.
            Assert.Equal("You need 61 catapults to destroy the walls", killer.Result);

            // One queued answer for the help popup.
            app.Answer("1");
            await killer.ShowInfoCommand.ExecuteAsync();
            Assert.Contains("[popup] Help", app.Output.ToString());
        }

        [Fact]
        public async Task ResourceProductionSumsBuildingsThatCanBeEditedAndDeleted()
        {
            using var app = await TestApp.StartAtMainMenu();
            var production = await app.Open<CalcProductionViewModel>(() => app.Tab<CalculatorsViewModel>().ShowProductionCalculatorCommand.ExecuteAsync());

            // Each add is preceded by opening the building picker; level and count are then set as
            // text.
            await production.ShowSelectBuildingViewCommand.ExecuteAsync();
            (production.Level, production.Count) = ("10", "3");
            await production.AddBuildingCommand.ExecuteAsync();
            await production.ShowSelectBuildingViewCommand.ExecuteAsync();
            (production.Level, production.Count) = ("1", "2");
            await production.AddBuildingCommand.ExecuteAsync();
            // 3 x (100 + 10 x 40) + 2 x (100 + 40)
            Assert.Equal("Production: 1780 / h", production.Result);

            // Execute returns void and hands back no task for the edit, hence the 200 ms wait
            // before the fields it fills are read.
            production.Buildings[0].EditCommand.Execute();
            await Task.Delay(200);
            Assert.Equal(("10", "3", "Save"), (production.Level, production.Count, production.ButtonText));
            production.Count = "1";
            // Saving with count 1 turns the first entry into 1 x 500; deleting the second entry (2
            // x 140 = 280) leaves 500.
            await production.AddBuildingCommand.ExecuteAsync();
            production.Buildings[1].DeleteCommand.Execute();
            Assert.Equal("Production: 500 / h", production.Result);
            // The other resource has no entries, so the sum is 0 and the empty-list hint shows.
            production.SelectedResource = production.Resources[1];
            Assert.Equal(("Production: 0 / h", true), (production.Result, production.IsNoAddedItemsVisible));

            app.Answer("1");
            await production.ShowInfoCommand.ExecuteAsync();
            Assert.Contains("[popup] Help", app.Output.ToString());
        }

        [Fact]
        public async Task DoomsdaySplitsEachLimitIntoUnitCounts()
        {
            using var app = await TestApp.StartAtMainMenu();
            var doomsday = await app.Open<DoomsDayViewModel>(() => app.Tab<CalculatorsViewModel>().ShowDoomsdayCalculatorCommand.ExecuteAsync());
            // One unit is picked from each of the three lists before the limits are typed.
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Troops[0]);
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Mercenaries[0]);
            await doomsday.SelectUnitCommand.ExecuteAsync(doomsday.Monsters[0]);
            (doomsday.Leadership, doomsday.Authority, doomsday.Dominance) = ("12000", "6000", "3000");

            await app.Run(doomsday.ContinueCommand.ExecuteAsync());

            var result = app.Screen<DoomsDayResultViewModel>();
            // The single troop's count times its cost must use up all 12 000 leadership.
            Assert.Equal(12000, result.Troops.Single().Count * result.Troops.Single().Cost);
            Assert.Equal(1000, result.Mercenaries.Single().Count);
            Assert.Equal(150, result.Monsters.Single().Count);
            Assert.Equal((12000L, 6000L, 3000L), (SettingsService.Leadership, SettingsService.Authority, SettingsService.Dominance));
            (doomsday.Leadership, doomsday.Authority, doomsday.Dominance) = ("abc", "-", "99999999999");
            Assert.Equal((12000L, 6000L, 3000L), (SettingsService.Leadership, SettingsService.Authority, SettingsService.Dominance));
        }

        [Fact]
        public async Task PowerPointsAreTotalledAndKept()
        {
            using var app = await TestApp.StartAtMainMenu();
            var points = await app.Open<CalcPowerPointsViewModel>(() => app.Tab<CalculatorsViewModel>().ShowPowerPointsCalculatorCommand.ExecuteAsync());

            // The two answers are the counts for the two picks in order: 4 for VipPoints[1] and 1
            // for VipPoints[9].
            app.Answer("4", "1");
            await points.SelectVipPointsCommand.ExecuteAsync(points.VipPoints[1]);
            await points.SelectVipPointsCommand.ExecuteAsync(points.VipPoints[9]);
            Assert.Equal("251 000", points.Result);

            // Calling ViewAppearing again, as on returning to the screen, must keep the counts and
            // the total.
            points.ViewAppearing();
            Assert.Equal(4, points.VipPoints[1].Count);
            Assert.Equal("251 000", points.Result);
        }

        [Fact]
        public async Task TarMasteryWeighsRareAndEpicTarAndKeepsTheCounts()
        {
            using var app = await TestApp.StartAtMainMenu();
            var tar = await app.Open<CalcTarMasteryViewModel>(() => app.Tab<CalculatorsViewModel>().ShowTarMasteryCalculatorCommand.ExecuteAsync());

            // The counts 3, 3 and 1 go to the three picks in order, as the check below confirms.
            app.Answer("3", "3", "1");
            await tar.SelectTarCommand.ExecuteAsync(tar.Tar[0]);
            await tar.SelectTarCommand.ExecuteAsync(tar.RareTar[0]);
            await tar.SelectTarCommand.ExecuteAsync(tar.EpicTar[1]);
            // 300 + 750 x 1.5 (1125) + 1250 x 2
            Assert.Equal("3 925", tar.Result);

            tar.ViewAppearing();
            Assert.Equal((3L, 3L, 1L), (tar.Tar[0].Count, tar.RareTar[0].Count, tar.EpicTar[1].Count));
        }

        [Fact]
        public async Task CitadelsOpenTheirDetailsAndCreatures()
        {
            using var app = await TestApp.StartAtMainMenu();
            var citadels = await app.Open<CitadelsViewModel>(() => app.Tab<DataViewModel>().ShowCitadelsCommand.ExecuteAsync());
            Assert.Equal(new[] { 10, 20, 30 }, citadels.Citadels.Select(x => x.Level));

            await app.Run(citadels.SelectCitadelCommand.ExecuteAsync(citadels.Citadels[0]));
            var details = app.Screen<CitadelDetailsViewModel>();
            Assert.Equal("Lvl. 10 Cursed Citadel", details.Name);

            await details.ShowCreatureInfoCommand.ExecuteAsync(details.Creatures[1]);
            var creature = app.Screen<CreatureDetailsViewModel>();
            Assert.Equal(("Cursed Ghoul", "300", "melee unit Undead"), (creature.Name, creature.Count, creature.Type));
        }

        [Fact]
        public async Task CryptsAreFilteredByRarityAndOpenTheirItems()
        {
            using var app = await TestApp.StartAtMainMenu();
            var crypts = await app.Open<CryptsViewModel>(() => app.Tab<DataViewModel>().ShowCryptsCommand.ExecuteAsync());

            // The filter popup reads "1 4" as two options, after which only Rare and Epic crypts
            // may remain.
            app.Answer("1 4");
            crypts.ShowFilterOptions();
            Assert.Equal(new[] { CryptType.Rare, CryptType.Epic }, crypts.Crypts.Select(x => x.CryptType));
            // The second popup is cancelled, and its listing must show Common unticked from the
            // first choice.
            app.Answer("cancel");
            crypts.ShowFilterOptions();
            Assert.Contains("1. [ ] Common", app.Output.ToString().Split("[popup]").Last());

            await app.Run(crypts.SelectCryptCommand.ExecuteAsync(crypts.Crypts[0]));
            var details = app.Screen<CryptDetailsViewModel>();
            Assert.Equal(("Lvl. 15 Rare crypt", "Rare"), (details.Name, details.Type));

            app.Answer("1");
            await details.ShowItemInfoCommand.ExecuteAsync(details.Items[1]);
            // The help popup of the second item must carry its description.
            Assert.Contains("250 rare tar for the tar workshop.", app.Output.ToString());
        }

        [Fact]
        public async Task SquadsAreSortedFilteredSearchedAndOpenTheirDetails()
        {
            using var app = await TestApp.StartAtMainMenu();
            var squads = await app.Open<SquadsViewModel>(() => app.Tab<DataViewModel>().ShowSquadsCommand.ExecuteAsync());

            // Option 2 must sort by level, highest first.
            app.Answer("2");
            squads.ShowSortOptions();
            Assert.Equal(squads.Squads.Select(x => x.Level).OrderByDescending(x => x), squads.Squads.Select(x => x.Level));

            app.Answer("1 6");
            // Options 1 and 6 must drop common squads and Barbarian squads.
            squads.ShowFilterOptions();
            Assert.All(squads.Squads, x => Assert.True(x.Type != SquadType.Common && !x.Name.Contains("Barbarian")));

            // Search ignores case, and a null search brings back all three squads left by the
            // filter.
            squads.SearchItems("ELVES");
            Assert.Equal("Elves Heroes", squads.Squads.Single().Name);
            squads.SearchItems(null);
            Assert.Equal(3, squads.Squads.Count);

            await app.Run(squads.SelectSquadCommand.ExecuteAsync(squads.Squads.First(x => x.Level > 25)));
            var details = app.Screen<SquadDetailsViewModel>();
            // A squad above level 25 shows its vulnerability as Blocked.
            Assert.Equal("Blocked", details.Vulnerability);
            await details.ShowCreatureInfoCommand.ExecuteAsync(details.Creatures[0]);
            app.Screen<CreatureDetailsViewModel>();
        }

        [Fact]
        public async Task TroopsAreFilteredByCategoryAndLabelTheirCost()
        {
            using var app = await TestApp.StartAtMainMenu();
            var troops = await app.Open<TroopsViewModel>(() => app.Tab<DataViewModel>().ShowTroopsCommand.ExecuteAsync());

            // Options 1 to 3 must leave only monsters and mercenaries, with guardsmen among them.
            app.Answer("1 2 3");
            troops.ShowFilterOptions();
            Assert.All(troops.Troops, x => Assert.True(x.IsMonster || x.IsMercenary));
            Assert.Contains(troops.Troops, x => x.IsGuardsman);

            var labels = new List<string>();
            foreach (var unit in new[] { troops.Troops.First(x => x.IsMonster), troops.Troops.First(x => x.IsMercenary) })
            {
                await app.Run(troops.SelectUnitCommand.ExecuteAsync(unit));
                labels.Add(app.Screen<UnitViewModel>().LeadershipText);
                // Back returns to the troop list before the next unit is opened.
                await app.Host.Presenter.Back();
            }
            // A monster's leadership label reads Dominance, and a mercenary's reads Authority.
            Assert.Equal(new[] { "Dominance", "Authority" }, labels);
        }

        [Fact]
        public async Task UnlockIsTriedThroughBillingAndFailsUnpaidOrOffline()
        {
            using var app = await TestApp.StartAtMainMenu();
            var unlock = app.Tab<UnlockAppViewModel>();

            // The first try must end in the payment-failed toast, and the second, with a store
            // that cannot connect, in the network toast; the app stays locked.
            await unlock.UnlockCommand.ExecuteAsync();
            Assert.Equal("The payment failed", app.Toasts.Last());

            CrossInAppBilling.Current = new TestBilling { Connects = false };
            await unlock.UnlockCommand.ExecuteAsync();
            Assert.Equal("Network connection error", app.Toasts.Last());
            Assert.False(SettingsService.IsUnlockedApp);
        }

        [Fact]
        public async Task SettingsOfferEveryAction()
        {
            using var app = await TestApp.StartAtMainMenu();
            var settings = app.Tab<SettingsViewModel>();

            // Rating and contacting open, in that order, the market and the contact address
            // through the helper.
            await settings.RateAppCommand.ExecuteAsync();
            await settings.ContactCommand.ExecuteAsync();
            Assert.Equal(new[] { "market", Constants.CONTACT_MAIL }, app.Helper.Opened);
            // One answer for the About popup, which must show the version.
            app.Answer("1");
            await settings.AboutCommand.ExecuteAsync();
            Assert.Contains("Version 1.0.0", app.Output.ToString());
            await settings.RestorePurchaseCommand.ExecuteAsync();
            Assert.Equal("No purchase found to restore", app.Toasts.Last());
            await settings.AdsPersonalizationCommand.ExecuteAsync();
            Assert.Contains("consent form", app.Output.ToString());

            settings.IsEnglishLanguage = true;
            // After the switch settles, the settings screen must still be the current one.
            await app.Host.Presenter.Settle();
            Assert.True(SettingsService.IsEnglishLanguage);
            Assert.IsType<SettingsViewModel>(app.Host.Presenter.Current);

            // The tab is looked up again after the switch instead of reusing settings.
            await app.Tab<SettingsViewModel>().PrivacyPolicyCommand.ExecuteAsync();
            app.Screen<BrowserViewModel>();
        }

        [Fact]
        public async Task ConnectionErrorPopupComesBackWhileOffline()
        {
            using var app = await TestApp.StartAtMainMenu();
            var main = Assert.IsType<MainViewModel>(app.Host.Presenter.Top);

            // With two failing checks there is the first popup plus one more after each failed
            // retry, three in all, each closed by a queued answer.
            app.Helper.OfflineChecks = 2;
            app.Answer("1", "1", "1");
            main.ShowConnectionErrorPopup();

            Assert.Equal(3, app.Output.ToString().Split("[popup] Network connection error").Length - 1);
        }

        [Fact]
        public async Task TextsFollowTheChosenLanguage()
        {
            using var app = await TestApp.Start();
            // The provider is kept so that its language can be compared after the message.
            var provider = (MyResxTextProvider)Mvx.IoCProvider.Resolve<IMvxTextProvider>();
            Assert.Equal("Privacy policy", app.Text(LanguageKey.PrivacyPolicy));

            // The stub messenger runs the delivery actions inside Publish, so the provider's
            // language has already changed when Publish returns.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new LanguageChangedMessage(this, "pl"));
            Assert.Equal(new CultureInfo("pl"), provider.CurrentLanguage);
            // The Polish lookup must still return the English text.
            Assert.Equal("Privacy policy", app.Text(LanguageKey.PrivacyPolicy));

            SettingsService.IsEnglishLanguage = true;
            // With English forced, the provider of the restarted app must use en-GB.
            using var next = await app.Restart();
            Assert.Equal("en-GB", ((MyResxTextProvider)Mvx.IoCProvider.Resolve<IMvxTextProvider>()).CurrentLanguage.Name);
        }
    }
}
