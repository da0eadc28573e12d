/*
 * Persists user settings as typed static properties over the cross-platform Plugin.Settings store,
 * so values survive app restarts. Each property pairs a private string key with a getter and a
 * setter. The getter reads the store and returns a fixed default when the key was never written.
 * The setter adds the key or overwrites its value. Nothing is cached, so every get and set goes to
 * the store through AppSettings. The properties hold unit tiers, strengths and healths, language,
 * privacy and unlock flags, long values grouped as Vip, Tar, RareTar and EpicTar, and the last
 * interstitial time that BaseViewModel.TryShowAd reads.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;

namespace TotalBattleHelper.Core
{
    public static class SettingsService
    {
        /// <summary>
        /// Evaluated on each use rather than stored, so every property below works against whatever
        /// CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings AppSettings =>
            CrossSettings.Current;

        /// <summary>
        /// Keys under which values are stored; a value is found only by its exact key string, so
        /// changing a key here makes data saved under the old one unreachable and the getter falls
        /// back to its default. Each key must stay unique, or two properties would read and
        /// overwrite the same entry.
        /// </summary>
        private static readonly string ACE_RANGED_TIER = "f0260c9a-a0f2-4c55-a922-f29a4d1a1b13";
        private static readonly string ACE_RANGED_STRENGTH = "2b4ce492-929d-4ea5-9b33-a243fdcdf640";
        private static readonly string ACE_RANGED_HEALTH = "18fa2342-1515-43ea-bb37-f47a44dd51e6";

        /// <summary>
        /// Melee keys, used only by the three AceMelee properties.
        /// </summary>
        private static readonly string ACE_MELEE_TIER = "7a8302ac-606b-4eb0-9bdb-0619c6f79031";
        private static readonly string ACE_MELEE_STRENGTH = "7e0bfcf7-2a56-411c-8f7e-b58be418f674";
        private static readonly string ACE_MELEE_HEALTH = "587e9613-cb8d-49aa-8c8f-deb26c3ed6a8";

        /// <summary>
        /// Mounted keys, used only by the three AceMounted properties.
        /// </summary>
        private static readonly string ACE_MOUNTED_TIER = "30d37751-b3e3-49a3-a249-f1fbe061b63d";
        private static readonly string ACE_MOUNTED_STRENGTH = "b69a63eb-77d8-4107-9a28-9d8252ef9cbd";
        private static readonly string ACE_MOUNTED_HEALTH = "ddd3cde6-8a76-42c2-9ca3-d7a3f68e174d";

        /// <summary>
        /// Flying keys; their tier getter has a different default from the other three groups.
        /// </summary>
        private static readonly string ACE_FLYING_TIER = "77a9bcb2-52d3-4596-b20e-a646da552536";
        private static readonly string ACE_FLYING_STRENGTH = "2a3f9586-2f40-4e1d-8913-75bae23742b6";
        private static readonly string ACE_FLYING_HEALTH = "b04fc9e1-a205-4e41-8bee-640839f8136c";

        /// <summary>
        /// Key for CatapultBonus, stored as a string.
        /// </summary>
        private static readonly string CATAPULT_BONUS = "f321b8bd-6ecc-4b0e-b0ff-6b4a1598011e";

        /// <summary>
        /// DEFAULT_LANGUAGE and IS_ENGLISH_LANGUAGE are separate entries, so nothing here keeps the
        /// two language settings in step.
        /// </summary>
        private static readonly string DEFAULT_LANGUAGE = "ccb47ffb-b7e2-4681-b051-bf50b6eb65c3";
        private static readonly string IS_ENGLISH_LANGUAGE = "bbac39c8-8480-4b1a-aee2-035160788fdb";
        private static readonly string IS_PRIVACY_CONFIRMED = "c348781f-7bed-4e58-8b77-93ff61bec655";

        /// <summary>
        /// Key for the unlock flag read through IsUnlockedApp.
        /// </summary>
        private static readonly string IS_UNLOCKED_APP = "bda9c75f-1ad8-4273-8e1c-91c9f96fe528";

        /// <summary>
        /// These three keys differ only in the last characters of their second group, which is
        /// enough to keep Leadership, Authority and Dominance in separate entries.
        /// </summary>
        private static readonly string LEADERSHIP = "e0c694f5-034b-4fbd-8a16-3148959e3a4d";
        private static readonly string AUTHORITY = "e0c694f5-034b-4fbx-8a16-3148959e3a4d";
        private static readonly string DOMINANCE = "e0c694f5-034b-4fff-8a16-3148959e3a4d";

        /// <summary>
        /// Key for the DateTime that BaseViewModel.TryShowAd compares with the current UTC time.
        /// </summary>
        private static readonly string LAST_INTERSTITIAL_DISPLAY_DATE = "e1d5f44b-580d-4773-92c3-693fff3fxxxc";

        /// <summary>
        /// Keys for the ten Vip long values, one entry per property.
        /// </summary>
        private static readonly string VIP_100 = "a6d11ac9-e154-4541-88e3-e7d4c0071fd7";
        private static readonly string VIP_250 = "c9171341-999a-452d-bd93-b6338d50e27b";
        private static readonly string VIP_500 = "f5b3bcca-3687-48ca-910c-f323a8f4956c";
        private static readonly string VIP_750 = "293b5cbf-c42b-4a1a-9b4b-870ea41fee4b";
        private static readonly string VIP_1500 = "67ce60bd-cd49-4338-bc32-14a613d1b402";
        private static readonly string VIP_3000 = "471330cd-6598-4b34-90cf-fe6bcdf2db5c";
        private static readonly string VIP_5000 = "5e04180f-ed86-4f13-a1ca-8f132b9ea10d";
        private static readonly string VIP_15000 = "32d6a60b-dc18-4257-a672-114a6de2ec9d";
        private static readonly string VIP_50000 = "1805ea5e-de6b-4587-9cca-f362449545e7";
        private static readonly string VIP_250000 = "72be2e85-bec7-4580-9f33-49492f1c8d5b";

        /// <summary>
        /// The Tar, RareTar and EpicTar keys share the same tail after their first two characters,
        /// which run 01 to 25 across the three groups, and VIP_250000 uses that tail with 72. A new
        /// key in this family needs a prefix not already taken.
        /// </summary>
        private static readonly string TAR_100 = "01be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_250 = "02be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_500 = "03be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_1000 = "04be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_1500 = "05be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_5000 = "06be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_10000 = "07be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_15000 = "08be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string TAR_50000 = "09be2e85-bec7-4580-9f33-49492f1c8d5b";

        private static readonly string RARE_TAR_250 = "10be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_750 = "11be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_1000 = "12be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_2500 = "13be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_5000 = "14be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_7500 = "15be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_10000 = "16be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_15000 = "17be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string RARE_TAR_50000 = "18be2e85-bec7-4580-9f33-49492f1c8d5b";

        private static readonly string EPIC_TAR_500 = "19be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_1250 = "20be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_1500 = "21be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_5000 = "22be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_10000 = "23be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_15000 = "24be2e85-bec7-4580-9f33-49492f1c8d5b";
        private static readonly string EPIC_TAR_50000 = "25be2e85-bec7-4580-9f33-49492f1c8d5b";

        /// <summary>
        /// Reads false until a caller stores true, so a fresh install starts with this flag off.
        /// </summary>
        public static bool IsEnglishLanguage
        {
            get => AppSettings.GetValueOrDefault(IS_ENGLISH_LANGUAGE, false);
            set => AppSettings.AddOrUpdateValue(IS_ENGLISH_LANGUAGE, value);
        }

        /// <summary>
        /// Defaults to false, so privacy counts as unconfirmed until a caller sets it to true.
        /// </summary>
        public static bool IsPrivacyConfirmed
        {
            get => AppSettings.GetValueOrDefault(IS_PRIVACY_CONFIRMED, false);
            set => AppSettings.AddOrUpdateValue(IS_PRIVACY_CONFIRMED, value);
        }

        /// <summary>
        /// Same default-false pattern; the value changes only when a caller assigns it.
        /// </summary>
        public static bool IsUnlockedApp
        {
            get => AppSettings.GetValueOrDefault(IS_UNLOCKED_APP, false);
            set => AppSettings.AddOrUpdateValue(IS_UNLOCKED_APP, value);
        }

        /// <summary>
        /// The ranged, melee and mounted tiers default to "III" when unset, while the flying tier
        /// defaults to "-".
        /// </summary>
        public static string AceRangedTier
        {
            get => AppSettings.GetValueOrDefault(ACE_RANGED_TIER, "III");
            set => AppSettings.AddOrUpdateValue(ACE_RANGED_TIER, value);
        }

        /// <summary>
        /// Strength and health are kept as strings and read as string.Empty until stored. No
        /// parsing or range check happens here, so any text a caller assigns is stored as is.
        /// </summary>
        public static string AceRangedStrength
        {
            get => AppSettings.GetValueOrDefault(ACE_RANGED_STRENGTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_RANGED_STRENGTH, value);
        }

        public static string AceRangedHealth
        {
            get => AppSettings.GetValueOrDefault(ACE_RANGED_HEALTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_RANGED_HEALTH, value);
        }


        /// <summary>
        /// Same layout as the ranged group, with its own three keys and the same "III" default.
        /// </summary>
        public static string AceMeleeTier
        {
            get => AppSettings.GetValueOrDefault(ACE_MELEE_TIER, "III");
            set => AppSettings.AddOrUpdateValue(ACE_MELEE_TIER, value);
        }

        public static string AceMeleeStrength
        {
            get => AppSettings.GetValueOrDefault(ACE_MELEE_STRENGTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_MELEE_STRENGTH, value);
        }

        public static string AceMeleeHealth
        {
            get => AppSettings.GetValueOrDefault(ACE_MELEE_HEALTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_MELEE_HEALTH, value);
        }


        /// <summary>
        /// Mounted tier, again defaulting to "III" when nothing is stored.
        /// </summary>
        public static string AceMountedTier
        {
            get => AppSettings.GetValueOrDefault(ACE_MOUNTED_TIER, "III");
            set => AppSettings.AddOrUpdateValue(ACE_MOUNTED_TIER, value);
        }

        public static string AceMountedStrength
        {
            get => AppSettings.GetValueOrDefault(ACE_MOUNTED_STRENGTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_MOUNTED_STRENGTH, value);
        }

        public static string AceMountedHealth
        {
            get => AppSettings.GetValueOrDefault(ACE_MOUNTED_HEALTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_MOUNTED_HEALTH, value);
        }


        /// <summary>
        /// Unlike the other three tiers, this one defaults to "-" rather than "III".
        /// </summary>
        public static string AceFlyingTier
        {
            get => AppSettings.GetValueOrDefault(ACE_FLYING_TIER, "-");
            set => AppSettings.AddOrUpdateValue(ACE_FLYING_TIER, value);
        }

        /// <summary>
        /// Flying strength and health follow the same string pattern as the other groups, with
        /// string.Empty as the default.
        /// </summary>
        public static string AceFlyingStrength
        {
            get => AppSettings.GetValueOrDefault(ACE_FLYING_STRENGTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_FLYING_STRENGTH, value);
        }

        public static string AceFlyingHealth
        {
            get => AppSettings.GetValueOrDefault(ACE_FLYING_HEALTH, string.Empty);
            set => AppSettings.AddOrUpdateValue(ACE_FLYING_HEALTH, value);
        }


        /// <summary>
        /// Stored as a string with string.Empty as the default; its format is not checked on set.
        /// </summary>
        public static string CatapultBonus
        {
            get => AppSettings.GetValueOrDefault(CATAPULT_BONUS, string.Empty);
            set => AppSettings.AddOrUpdateValue(CATAPULT_BONUS, value);
        }

        /// <summary>
        /// Independent of IsEnglishLanguage, so setting one leaves the other unchanged.
        /// </summary>
        public static string DefaultLanguage
        {
            get => AppSettings.GetValueOrDefault(DEFAULT_LANGUAGE, string.Empty);
            set => AppSettings.AddOrUpdateValue(DEFAULT_LANGUAGE, value);
        }

        /// <summary>
        /// Stored as a long that reads 0 when unset, so an unset value and a stored zero look the
        /// same to callers.
        /// </summary>
        public static long Leadership 
        { 
            get => AppSettings.GetValueOrDefault(LEADERSHIP, 0L);
            set => AppSettings.AddOrUpdateValue(LEADERSHIP, value);
        }

        /// <summary>
        /// Same long pattern under its own key, which is distinct from Leadership's key by only a
        /// few characters.
        /// </summary>
        public static long Authority
        {
            get => AppSettings.GetValueOrDefault(AUTHORITY, 0L);
            set => AppSettings.AddOrUpdateValue(AUTHORITY, value);
        }

        /// <summary>
        /// Third of the three closely keyed long values, also defaulting to 0.
        /// </summary>
        public static long Dominance
        {
            get => AppSettings.GetValueOrDefault(DOMINANCE, 0L);
            set => AppSettings.AddOrUpdateValue(DOMINANCE, value);
        }

        /// <summary>
        /// Each Vip, Tar, RareTar and EpicTar property below follows one pattern: a long with 0 as
        /// the default, written back whole on set. Nothing here sums or compares them.
        /// </summary>
        public static long Vip100
        {
            get => AppSettings.GetValueOrDefault(VIP_100, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_100, value);
        }

        public static long Vip250
        {
            get => AppSettings.GetValueOrDefault(VIP_250, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_250, value);
        }

        public static long Vip500
        {
            get => AppSettings.GetValueOrDefault(VIP_500, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_500, value);
        }
        public static long Vip750
        {
            get => AppSettings.GetValueOrDefault(VIP_750, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_750, value);
        }

        public static long Vip1500
        {
            get => AppSettings.GetValueOrDefault(VIP_1500, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_1500, value);
        }

        public static long Vip3000
        {
            get => AppSettings.GetValueOrDefault(VIP_3000, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_3000, value);
        }

        public static long Vip5000
        {
            get => AppSettings.GetValueOrDefault(VIP_5000, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_5000, value);
        }

        public static long Vip15000
        {
            get => AppSettings.GetValueOrDefault(VIP_15000, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_15000, value);
        }

        public static long Vip50000
        {
            get => AppSettings.GetValueOrDefault(VIP_50000, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_50000, value);
        }

        public static long Vip250000
        {
            get => AppSettings.GetValueOrDefault(VIP_250000, 0L);
            set => AppSettings.AddOrUpdateValue(VIP_250000, value);
        }

        /// <summary>
        /// The Tar values use keys 01 to 09 of the shared-tail family.
        /// </summary>
        public static long Tar100
        {
            get => AppSettings.GetValueOrDefault(TAR_100, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_100, value);
        }

        public static long Tar250
        {
            get => AppSettings.GetValueOrDefault(TAR_250, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_250, value);
        }

        public static long Tar500
        {
            get => AppSettings.GetValueOrDefault(TAR_500, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_500, value);
        }

        public static long Tar1000
        {
            get => AppSettings.GetValueOrDefault(TAR_1000, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_1000, value);
        }

        public static long Tar1500
        {
            get => AppSettings.GetValueOrDefault(TAR_1500, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_1500, value);
        }

        public static long Tar5000
        {
            get => AppSettings.GetValueOrDefault(TAR_5000, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_5000, value);
        }

        public static long Tar10000
        {
            get => AppSettings.GetValueOrDefault(TAR_10000, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_10000, value);
        }

        public static long Tar15000
        {
            get => AppSettings.GetValueOrDefault(TAR_15000, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_15000, value);
        }

        public static long Tar50000
        {
            get => AppSettings.GetValueOrDefault(TAR_50000, 0L);
            set => AppSettings.AddOrUpdateValue(TAR_50000, value);
        }

        /// <summary>
        /// The RareTar values use keys 10 to 18 of the shared-tail family.
        /// </summary>
        public static long RareTar250
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_250, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_250, value);
        }

        public static long RareTar750
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_750, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_750, value);
        }

        public static long RareTar1000
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_1000, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_1000, value);
        }

        public static long RareTar2500
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_2500, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_2500, value);
        }

        public static long RareTar5000
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_5000, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_5000, value);
        }

        public static long RareTar7500
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_7500, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_7500, value);
        }

        public static long RareTar10000
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_10000, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_10000, value);
        }

        public static long RareTar15000
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_15000, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_15000, value);
        }

        public static long RareTar50000
        {
            get => AppSettings.GetValueOrDefault(RARE_TAR_50000, 0L);
            set => AppSettings.AddOrUpdateValue(RARE_TAR_50000, value);
        }

        /// <summary>
        /// The EpicTar values use keys 19 to 25 of the shared-tail family.
        /// </summary>
        public static long EpicTar500
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_500, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_500, value);
        }

        public static long EpicTar1250
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_1250, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_1250, value);
        }

        public static long EpicTar1500
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_1500, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_1500, value);
        }

        public static long EpicTar5000
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_5000, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_5000, value);
        }

        public static long EpicTar10000
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_10000, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_10000, value);
        }

        public static long EpicTar15000
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_15000, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_15000, value);
        }

        public static long EpicTar50000
        {
            get => AppSettings.GetValueOrDefault(EPIC_TAR_50000, 0L);
            set => AppSettings.AddOrUpdateValue(EPIC_TAR_50000, value);
        }

        /// <summary>
        /// Defaults to DateTime.MinValue, so on a fresh install MinValue plus two minutes is at or
        /// before UtcNow and TryShowAd returns true at once. TryShowAd compares this value with
        /// DateTime.UtcNow, so it should be stored as a UTC time for the two-minute gap to hold.
        /// </summary>
        public static DateTime LastInterstitialDisplayDate
        {
            get => AppSettings.GetValueOrDefault(LAST_INTERSTITIAL_DISPLAY_DATE, DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(LAST_INTERSTITIAL_DISPLAY_DATE, value);
        }
    }
}
