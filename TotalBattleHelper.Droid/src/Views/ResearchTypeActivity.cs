/*
 * Research-cost screen with two recycler lists set up identically. An interstitial ad starts
 * loading at creation, and its no-ad fallback awaits ViewModel.Continue.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ResearchTypeActivity : BaseActivity<ResearchTypeViewModel>
    {
        [BindView(Resource.Id.recyclerView_1)]
        private MvxRecyclerView recyclerView_1;
        [BindView(Resource.Id.recyclerView_2)]
        private MvxRecyclerView recyclerView_2;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Assigned before base.OnCreate, which is where BaseActivity subscribes to
            // ShowAdEvent, so the fallback is in place before any event can reach the handler.
            AfterShowAdAction = async () =>
            {
                await ViewModel.Continue();
            };
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.research_type_activity);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.ResearchCost), true);
            OptimizeRecyclerView(recyclerView_1);
            OptimizeRecyclerView(recyclerView_2);
            // Both lists get nested scrolling off, so neither takes part in nested scrolling with
            // an enclosing scrolling parent.
            recyclerView_1.NestedScrollingEnabled = false;
            recyclerView_2.NestedScrollingEnabled = false;
        }
    }
}
