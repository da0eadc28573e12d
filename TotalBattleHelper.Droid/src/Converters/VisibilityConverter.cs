/*
 * Turns a boolean into an MvvmCross visibility for bindings: true shows the view, while false
 * collapses it, or hides it when the parameter reads "hidden".
 */
using Android.Views;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using System;
using System.Globalization;

namespace TotalBattleHelper.Droid.Converters
{
	public class VisibilityConverter : MvxBaseVisibilityValueConverter<bool>
	{
		protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture)
		{

			if (parameter == null) return value == false ? MvxVisibility.Collapsed : MvxVisibility.Visible;

			if (parameter.ToString() == "hidden") return value == false ? MvxVisibility.Hidden : MvxVisibility.Visible;
			// Any other non-null parameter gives Collapsed, even when the value is true.
			return MvxVisibility.Collapsed;
		}
	}
}
