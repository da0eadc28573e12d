/*
 * Parses a bound string as HTML and returns Android styled text, so views can show formatted
 * markup.
 */
using Android.Text;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace TotalBattleHelper.Droid.Converters
{
    public class FromHtmlValueConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return Html.FromHtml(value);
        }
    }
}
