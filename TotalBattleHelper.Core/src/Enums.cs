/*
 * Enumerations shared across the core project: crypt and squad kinds, sort orders, input kinds,
 * purchase outcomes, resource types, localization keys and filter checkbox ids. Every enum except
 * ResourceType takes implicit values from 0 in declaration order, so reordering or inserting
 * members changes their integer values.
 */
namespace TotalBattleHelper.Core.Enums
{
        /// <summary>
        /// The values run Common 0, Epic 1, Rare 2, Arena 3, so sorting by value puts Epic before
        /// Rare.
        /// </summary>
        public enum CryptType
        {
            Common,
            Epic,
            Rare,
            Arena
        }

        /// <summary>
        /// The values are Common 0, Rare 1 and Heroic 2; Common.GetSquads compares against Heroic
        /// to flag a squad's creatures as heroic.
        /// </summary>
        public enum SquadType
        {
            Common,
            Rare,
            Heroic
        }

        /// <summary>
        /// Each member pairs a sort key, level or name, with a direction.
        /// </summary>
        public enum SortBy
        {
            LevelAsc,
            LevelDesc,
            NameAsc,
            NameDesc
        }

        /// <summary>
        /// Number 0, Decimal 1, Text 2; the default value is Number.
        /// </summary>
        public enum InputType
        {
            Number,
            Decimal,
            Text
        }

        /// <summary>
        /// NotConnected is 0, so an unassigned PurchaseResponse reads as NotConnected rather than
        /// NotPurchased.
        /// </summary>
        public enum PurchaseResponse
        {
            NotConnected,
            Purchased,
            NotPurchased
        }

        /// <summary>
        /// The values are pinned from 0 to 4, so casts to and from int stay the same even if the
        /// members are reordered.
        /// </summary>
        public enum ResourceType
        {
            Lumber = 0,
            Iron = 1,
            Stone = 2,
            Food = 3,
            Silver = 4
        }

        /// <summary>
        /// A member's integer value is its position in this list, so Confirm is 0 and is the
        /// default value, and inserting a key shifts every key after it.
        /// </summary>
        public enum LanguageKey
        {
            Confirm,
            Cancel,
            PrivacyPolicy,
            ConsentContinueInfo,
            ClickAgainToExit,
            DoYouLikeOurApp,
            ReviewApp,
            RemindMeLater,
            DontRemindMe,
            Calculators,
            GameData,
            UnlockApp,
            Settings,
            AppName,
            Close,
            Version,
            UnitDetails,
            Troops,
            CreatureDetails,
            SquadDetails,
            MonsterSquads,
            CryptDetails,
            CryptsAndArenas,
            CitadelDetails,
            Citadels,
            TarMasteryEvent,
            ResourceProduction,
            PowerPointsEvent,
            DoomsdayEvent,
            CitadelWallsKiller,
            ResearchCost,
            Help,
            SquadsKiller,
            FilterOptions,
            Guardsmen,
            Specialists,
            Monsters,
            EngineerCorps,
            Common,
            Rare,
            Epic,
            Arena,
            SortBy,
            /// <summary>
            /// Level2 and Level are separate members with separate values (61 and 82).
            /// </summary>
            Level2,
            Name,
            Barbarian,
            Cursed,
            Elf,
            Inferno,
            Undead,
            Heroic,
            InputCountOfYourTarBonuses,
            Save,
            Production,
            ProductionInfo,
            LumberInfo,
            IronInfo,
            StoneInfo,
            SilverInfo,
            FoodInfo,
            Add,
            IncorrectDataEntered,
            TheLevelShouldBeInTheRange,
            TheMaximumAmountIs,
            Level,
            Count,
            Lumber,
            Iron,
            Stone,
            Food,
            Silver,
            InputCountOfYourVipPoints,
            CitadelKillInfo,
            Error,
            YouNeedCatapultsToDestroyTheWalls,
            AceRangedInfo,
            AceMeleeInfo,
            AceMountedInfo,
            Tier,
            PurchaseRestored,
            PurchaseNotRestored,
            PurchasedInfo,
            Archeology,
            ArmyModernization,
            Blacksmithing,
            Economy,
            EngineerCorps_1,
            EngineerCorps_2,
            Guardsmen_1,
            Guardsmen_2,
            Logistics,
            Monsters_1,
            Monsters_2,
            MonstersBoost,
            Specialists_1,
            Specialists_2,
            Capitol,
            Academy,
            Consulate,
            Barracks,
            Warehouse,
            Temple,
            Forge,
            Caravan,
            TarWorkshop,
            PortalMaster,
            LumberjacksHouse,
            Foundry,
            StonecuttersHouse,
            CityGate,
            CityWall,
            Mansion,
            FarmersHouse,
            Dominance,
            Authority,
            Leadership,
            PleaseSelectUnitsToContinue,
            TheMinimumLeadershipIs,
            TheMinimumAuthorityIs,
            TheMinimumDominanceIs,
            NetworkRequired,
            Blocked,
            Mercenaries,
            DoomsDayLimit,
            NetworkConnectionError,
            PaymentFailed,
            Continue,
            MeleeUnit,
            RangedUnit,
            Rider,
            FlyingUnit,
            Demon,
            Beast,
            Elemental,
            Dragon,
            Giant,
            Fortification,
            CostOfBuildings
        }

        /// <summary>
        /// Ids of the squad filter checkboxes: the five factions, then the three squad types.
        /// </summary>
        public enum SquadCategory
        {
            /// <summary>
            /// These values do not line up with SquadType: Heroic is 7 here but 2 there, so casting
            /// 7 to SquadType gives no named member.
            /// </summary>
            Barbarian,
            Cursed,
            Elf,
            Inferno,
            Undead,
            Common,
            Rare,
            Heroic
        }

        /// <summary>
        /// Ids of the troop filter checkboxes.
        /// </summary>
        public enum UnitCategory
        {
            /// <summary>
            /// The values run from Guardsmen 0 to Mercenaries 4.
            /// </summary>
            Guardsmen,
            Specialist,
            EngineerCorps,
            Monsters,
            Mercenaries
        }
}
