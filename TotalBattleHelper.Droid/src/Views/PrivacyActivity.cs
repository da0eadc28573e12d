/*
 * Privacy screen that inflates its layout and binds views without setting up a toolbar; back must
 * be pressed twice within two seconds to close it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class PrivacyActivity : BaseActivity<PrivacyViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.privacy_activity);
            Cheeseknife.Bind(this);
            // With this on, a single back press only shows the ClickAgainToExit toast.
            DoubleClickToBack = true;
        }
    }
}
