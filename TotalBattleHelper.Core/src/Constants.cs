/*
 * Holds app-wide values: contact and privacy addresses, ad identifiers and two mutable static
 * flags. AppStart reads IS_RULES_CONFIRMED, which starts false, to decide whether to show the
 * rules screen.
 */
using System;

namespace TotalBattleHelper.Core
{
    public class Constants
    {
        public static readonly String CONTACT_MAIL = "contact@app-maker.example";

        public const String PRIVACY_POLICY_URL = "https://www.app-maker.example/apps/totalbattlehelper/privacy-policy-en.html";

        public const String ADMOB_PUBLISHER_ID = "pub-0000000000000000";
        public const String ADMOB_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000000";

        public static Boolean SHOW_SETTINGS = false;

        public static Boolean IS_RULES_CONFIRMED = false;

    }
}
