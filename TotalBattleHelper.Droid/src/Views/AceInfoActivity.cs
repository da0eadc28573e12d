/*
 * Shows AceInfoViewModel's layout with the translated SquadsKiller title on the toolbar; unlike
 * the data screen it loads no ad.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using Google.Android.Material.Snackbar;
using MvvmCross.DroidX.RecyclerView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class AceInfoActivity : BaseActivity<AceInfoViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before FindViewById and Cheeseknife.Bind, since both search
            // the content view.
            SetContentView(Resource.Layout.aceInfo_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.SquadsKiller), true);
        }
    }
}
