/*
 * Shows TotalBattleInfoViewModel's layout in a portrait activity kept out of the back stack by
 * NoHistory, with no toolbar setup; it sets DoubleClickToBack after binding.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop,
    ScreenOrientation = ScreenOrientation.Portrait,
    NoHistory = true,
    Theme = "@style/AppTheme")]
    public class TotalBattleInfoActivity : BaseActivity<TotalBattleInfoViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.totalBattleInfo_activity);
            Cheeseknife.Bind(this);
            DoubleClickToBack = true;
        }
    }
}
