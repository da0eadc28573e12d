/*
 * Shows creature details by running the base OnCreate, inflating the layout, storing the toolbar
 * in the inherited field, binding views and setting a translated title.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreatureDetailsActivity : BaseActivity<CreatureDetailsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.creature_details_activity);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // Binding follows SetContentView so that any bound views already exist in the inflated
            // layout.
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.CreatureDetails), true);
        }
    }
}
