/*
 * Unit details screen: it inflates the layout, assigns the toolbar field that SetToolbar needs,
 * binds views and sets the translated UnitDetails title with a back arrow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class UnitActivity : BaseActivity<UnitViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.unit_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            // The title comes from the view model's translations, so it follows the language
            // applied in BaseActivity.OnCreate.
            SetToolbar(GetTranslation(LanguageKey.UnitDetails), true);
        }
    }
}
