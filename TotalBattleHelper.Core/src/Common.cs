/*
 * Loads the app's embedded JSON game data and turns it into model lists for the screens. Each
 * loader reads a resource through DataManager, usually named by the language code from Language
 * plus a data set name. When the localized text is empty, it falls back to the English resource.
 * Squads, citadels and crypts are joined to a separate creature or item list by id, and the other
 * loaders deserialize straight into models. Every loader catches any exception and returns an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TotalBattleHelper.Core.Localization;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core
{
    public class Common
    {
        /// <summary>
        /// These are the only codes Language can return; any other stored default language is
        /// treated as English.
        /// </summary>
        private static readonly List<String> availableLanguages = new List<String>(){"en", "pl", "de", "fr", "ru"};

        /// <summary>
        /// Returns language id
        /// </summary>
        public static String Language
        {
            get
            {
                // Example: with English not forced, DefaultLanguage "de" gives "de", while "es"
                // gives "en", and so does "DE", because List.Contains compares case-sensitively.
                if (SettingsService.IsEnglishLanguage || !availableLanguages.Contains(SettingsService.DefaultLanguage))
                {
                    return "en";
                }
                return SettingsService.DefaultLanguage;
            }
        }

        public static List<SquadModel> GetSquads()
        {
            try
            {
                var squadModels = new List<SquadModel>();

                // The resource name is "<language>.creatures", for example "pl.creatures" when
                // Language is "pl".
                var creaturesData = DataManager.GetJsonData(Language + ".creatures");
                //  no localization data
                if (String.IsNullOrEmpty(creaturesData))
                {
                    creaturesData = DataManager.GetJsonData("en.creatures");
                }

                var squadsData = DataManager.GetJsonData(Language + ".squads");
                //  no localization data
                if (String.IsNullOrEmpty(squadsData))
                {
                    squadsData = DataManager.GetJsonData("en.squads");
                }

                var creatures = JsonConvert.DeserializeObject<List<Creature>>(creaturesData);
                var squads = JsonConvert.DeserializeObject<List<Squad>>(squadsData);
            
                // Each squad becomes one SquadModel that holds one CreatureModel per creature
                // entry, in the JSON's order.
                foreach (var squadItem in squads)
                {
                    var squadModel = new SquadModel(squadItem);

                    foreach (var creatureItem in squadItem.Creatures)
                    {
                        // The lookup takes the first creature with a matching id; when none
                        // matches, null is passed on to CreatureModel.
                        var creature = creatures.FirstOrDefault(x => x.Id == creatureItem.Id);

                        // Heroic status comes from the squad, so every creature in a heroic squad
                        // is built with true.
                        var isHeroic = squadItem.Type == Enums.SquadType.Heroic;
                        squadModel.Creatures.Add(new CreatureModel(creature, creatureItem, isHeroic));
                    }
                
                    squadModels.Add(squadModel);
                }

                return squadModels;
            }
            catch
            {
                // Any exception, whether from a resource DataManager cannot find, bad JSON or a
                // null list, yields an empty list, so callers see failure the same way as no data.
                return new List<SquadModel>();
            }

        }

        /// <summary>
        /// Uses the same join as GetSquads against the citadels resource, but citadel creatures are
        /// never marked heroic.
        /// </summary>
        public static List<CitadelModel> GetCitadels()
        {
            try
            {
                var citadelModels = new List<CitadelModel>();

                var creaturesData = DataManager.GetJsonData(Language + ".creatures");
                //  no localization data
                if (String.IsNullOrEmpty(creaturesData))
                {
                    creaturesData = DataManager.GetJsonData("en.creatures");
                }

                var citadelsData = DataManager.GetJsonData(Language + ".citadels");
                //  no localization data
                if (String.IsNullOrEmpty(citadelsData))
                {
                    citadelsData = DataManager.GetJsonData("en.citadels");
                }

                var creatures = JsonConvert.DeserializeObject<List<Creature>>(creaturesData);
                var citadels = JsonConvert.DeserializeObject<List<Citadel>>(citadelsData);

                foreach (var citadelItem in citadels)
                {
                    var citadelModel = new CitadelModel(citadelItem);

                    foreach (var creatureItem in citadelItem.Creatures)
                    {
                        var creature = creatures.FirstOrDefault(x => x.Id == creatureItem.Id);

                        citadelModel.Creatures.Add(new CreatureModel(creature, creatureItem, false));
                    }

                    citadelModels.Add(citadelModel);
                }

                return citadelModels;
            }
            catch
            {
                return new List<CitadelModel>();
            }

        }

        /// <summary>
        /// Joins each crypt's item ids to the localized item list; an id with no match passes null
        /// to ItemModel, and a repeated id adds the item again.
        /// </summary>
        public static List<CryptModel> GetCrypts()
        {
            try
            {
                var crypts = new List<CryptModel>();

                var itemsData = DataManager.GetJsonData(Language + ".items");
                //  no localization data
                if (String.IsNullOrEmpty(itemsData))
                {
                    itemsData = DataManager.GetJsonData("en.items");
                }

                var cryptsData = DataManager.GetJsonData(Language + ".crypts");
                //  no localization data
                if (String.IsNullOrEmpty(cryptsData))
                {
                    cryptsData = DataManager.GetJsonData("en.crypts");
                }

                var items = JsonConvert.DeserializeObject<List<Item>>(itemsData);
                var cryptsItems = JsonConvert.DeserializeObject<List<Crypt>>(cryptsData);
            
                foreach (var cryptItem in cryptsItems)
                {
                    var cryptModel = new CryptModel(cryptItem);

                    foreach (var itemId in cryptItem.ItemsIds)
                    {
                        var item = items.FirstOrDefault(x => x.Id == itemId);

                        cryptModel.Items.Add(new ItemModel(item));
                    }
                
                    crypts.Add(cryptModel);
                }

                return crypts;
            }
            catch
            {
                return new List<CryptModel>();
            }

        }

        /// <summary>
        /// Catapult and troop data deserialize directly into their models, with no join.
        /// </summary>
        public static List<CatapultModel> GetCatapults()
        {
            try
            {
                //  catapults
                var catapultsData = DataManager.GetJsonData(Language + ".catapults");
                //  no localization data
                if (String.IsNullOrEmpty(catapultsData))
                {
                    catapultsData = DataManager.GetJsonData("en.catapults");
                }

                return JsonConvert.DeserializeObject<List<CatapultModel>>(catapultsData);
            }
            catch
            {
                return new List<CatapultModel>();
            }
        }

        public static List<UnitModel> GetTroops()
        {
            try
            {
                //  troops
                var troopsData = DataManager.GetJsonData(Language + ".troops");
                //  no localization data
                if (String.IsNullOrEmpty(troopsData))
                {
                    troopsData = DataManager.GetJsonData("en.troops");
                }
                return JsonConvert.DeserializeObject<List<UnitModel>>(troopsData);
            }
            catch
            {
                return new List<UnitModel>();
            }
        }

        public static List<ResearchItem> GetResearch(String type)
        {
            try
            {
                // Example: Language "pl" with type "Economy" reads "pl.research.Economy" and falls
                // back to "en.research.Economy" when that is empty.
                var researchData = DataManager.GetJsonData(Language + ".research." + type);
                //  no localization data
                if (String.IsNullOrEmpty(researchData))
                {
                    researchData = DataManager.GetJsonData("en.research." + type);
                }
                return JsonConvert.DeserializeObject<List<ResearchItem>>(researchData);
            }
            catch
            {
                return new List<ResearchItem>();
            }
        }

        /// <summary>
        /// Production data is one unlocalized resource, so no language prefix or fallback applies.
        /// </summary>
        public static List<ProductionModel> GetProduction()
        {
            try
            {
                return JsonConvert.DeserializeObject<List<ProductionModel>>(DataManager.GetJsonData("production"));
            }
            catch
            {
                return new List<ProductionModel>();
            }
        }

        public static List<BuildingCostModel> GetBuildingsCost(String type)
        {
            try
            {
                // Building costs are unlocalized and kept per type, read from
                // "building_cost.<type>".
                return JsonConvert.DeserializeObject<List<BuildingCostModel>>(DataManager.GetJsonData("building_cost." + type));
            }
            catch
            {
                return new List<BuildingCostModel>();
            }

        }
    }
}
