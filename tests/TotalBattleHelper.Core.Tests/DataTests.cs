/*
 * Loads the app's bundled lists through Common after TestApp.Start and checks that they are
 * complete and that unknown keys give empty lists. It also checks that Common.Language follows the
 * SettingsService choices and that every LanguageKey but one has a text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;
using Xunit;

namespace TotalBattleHelper.Core.Tests
{
    public class DataTests
    {
        [Fact]
        public async Task EveryListLoadsAndResolvesItsReferences()
        {
            using var app = await TestApp.Start();

            // Every creature of every squad and every item of every crypt must carry a name, which
            // is how the test checks that their references resolved.
            Assert.All(Common.GetSquads(), x => Assert.All(x.Creatures, c => Assert.NotNull(c.Name)));
            Assert.All(Common.GetCrypts(), x => Assert.All(x.Items, i => Assert.NotNull(i.Name)));
            Assert.NotEmpty(Common.GetSquads());
            Assert.NotEmpty(Common.GetCrypts());
            Assert.NotEmpty(Common.GetCatapults());
            Assert.NotEmpty(Common.GetTroops());
            Assert.Equal(2, Common.GetProduction().Count);
            Assert.NotEmpty(Common.GetResearch("economy"));
            Assert.NotEmpty(Common.GetBuildingsCost("capitol"));
            // An unknown tree gives an empty list rather than an exception.
            Assert.Empty(Common.GetResearch("no_such_tree"));
        }

        [Fact]
        public async Task LanguageWithEmptyFilesFallsBackToEnglishAndEnglishCanBeForced()
        {
            using var app = await TestApp.Start();
            var english = Common.GetTroops().Select(x => x.Name).ToList();

            // Common.Language must become pl while the troop names stay equal to the English ones
            // read above.
            SettingsService.DefaultLanguage = "pl";
            Assert.Equal("pl", Common.Language);
            Assert.Equal(english, Common.GetTroops().Select(x => x.Name));

            SettingsService.IsEnglishLanguage = true;
            Assert.Equal("en", Common.Language);
            SettingsService.IsEnglishLanguage = false;
            // Once English is no longer forced, the default es still yields en.
            SettingsService.DefaultLanguage = "es";
            Assert.Equal("en", Common.Language);
        }

        [Fact]
        public async Task EveryLanguageKeyHasAText()
        {
            using var app = await TestApp.Start();

            // Demon is the one key nothing asks for: creature types show "Demon" as Inferno.
            var asked = Enum.GetValues(typeof(LanguageKey)).Cast<LanguageKey>().Where(x => x != LanguageKey.Demon);
            Assert.All(asked, x => Assert.False(string.IsNullOrWhiteSpace(app.Text(x)), x.ToString()));
        }
    }
}
