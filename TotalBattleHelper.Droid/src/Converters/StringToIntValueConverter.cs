/*
 * Turns a bound string into the integer id of the drawable with that name in the current
 * activity's package, so views can bind images by name.
 */
using MvvmCross.Converters;
using Plugin.CurrentActivity;
using System;
using System.Globalization;

namespace TotalBattleHelper.Droid.Converters
{
    public class StringToIntValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // GetIdentifier also returns 0 when no drawable has that name.
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetIdentifier(value, "drawable", Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageName);
        }
    }
}
