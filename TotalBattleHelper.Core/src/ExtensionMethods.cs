/*
 * Extension helpers for text matching and number display; the number helper shares one lazily
 * created format whose thousands separator is a space.
 */
using System;
using System.Globalization;

namespace TotalBattleHelper.Core
{
    public static class ExtensionMethods
    {
        private static NumberFormatInfo _numberFormatInfo;
        public static NumberFormatInfo NumberFormatInfo
        {
            get
            {
                if (_numberFormatInfo == null)
                {
                    // The invariant culture's NumberFormat is read-only, so it is cloned before
                    // the separator is changed.
                    _numberFormatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                    _numberFormatInfo.NumberGroupSeparator = " ";
                }
                return _numberFormatInfo;
            }
        }

        public static String RemovePolishChars(this String str)
        {
            // The string is lowercased first, so "Łódź" becomes "łódź" and then "lodz"; a null
            // string throws.
            return str.ToLower().Replace("ą", "a").Replace("ę", "e").Replace("ć", "c").Replace("ś", "s").Replace("ź", "z").Replace("ż", "z").Replace("ó", "o").Replace("ł", "l").Replace("ń", "n");
        }

        public static String ToNumberString(this long number)
        {
            // Example: 1234567 gives "1 234 567", 0 gives "0" and -1500 gives "-1 500".
            return number.ToString("#,0", NumberFormatInfo);
        }
    }
}
