/*
 * Shows the CostOfBuildings list for BuildingTypeViewModel in a recycler view. An interstitial ad
 * is loaded first, with an after-ad action that awaits the view model's Continue, and both are set
 * before base.OnCreate.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using Google.Android.Material.Snackbar;
using MvvmCross.DroidX.RecyclerView;
using System;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{

    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class BuildingTypeActivity : BaseActivity<BuildingTypeViewModel>
    {
        /// <summary>
        /// Filled by Cheeseknife.Bind from the layout, so it stays null until SetContentView and
        /// Bind have run.
        /// </summary>
        [BindView(Resource.Id.recyclerView)] private MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Show AD BEGIN
            AfterShowAdAction = async () =>
            {
                await ViewModel.Continue();
            };

            //Load interstitial AD
            LoadInterstitialAd();
            // Show AD END

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.buildingType_activity);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.CostOfBuildings), true);

            // Must follow Bind, or recyclerView would still be null; disabling nested scrolling
            // lets an enclosing scroll container handle the list's scrolling.
            OptimizeRecyclerView(recyclerView);
            recyclerView.NestedScrollingEnabled = false;
        }
    }
}
