/*
 * Loads the view model's Url into a WebView under a toolbar that shows BrowserTitle and a back
 * arrow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using TotalBattleHelper.Core.ViewModels;
using WebView = Android.Webkit.WebView;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class BrowserActivity : BaseActivity<BrowserViewModel>
    {
        [BindView(Resource.Id.webView)]
        private WebView webView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.browser_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(ViewModel.BrowserTitle, true);
            webView.LoadUrl(ViewModel.Url);
            // Setting a plain WebViewClient keeps followed links inside this WebView instead of
            // passing them to another app.
            webView.SetWebViewClient(new Android.Webkit.WebViewClient());
        }
    }
}
