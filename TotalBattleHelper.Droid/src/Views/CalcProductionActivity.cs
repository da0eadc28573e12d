/*
 * Resource-production calculator made of a recycler list and a bonus text field. Every text change
 * calls ViewModel.CalculateProduction, and the view model's HideKeyboardEvent closes the soft
 * keyboard. Both handlers are attached in OnCreate and detached in OnDestroy. Back first closes
 * the building picker when it is visible, and only otherwise leaves the screen.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalcProductionActivity : BaseActivity<CalcProductionViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        private MvxRecyclerView recyclerView;
        [BindView(Resource.Id.bonusEditText)]
        private EditText bonusEditText;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            LoadInterstitialAd();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.calc_production_activity);
            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            Cheeseknife.Bind(this);
            SetToolbar(GetTranslation(LanguageKey.ResourceProduction), true);
            recyclerView.NestedScrollingEnabled = false;
            OptimizeRecyclerView(recyclerView);
            ViewModel.HideKeyboardEvent += HideKeyboardEvent_Handler;
            // AfterTextChanged fires after every edit, including deletions, so each change
            // recalculates.
            bonusEditText.AfterTextChanged += BonusEditText_AfterTextChanged;
        }

        protected override void OnDestroy()
        {
            // Detached before base.OnDestroy so the view model and the field stop calling into a
            // destroyed activity.
            ViewModel.HideKeyboardEvent -= HideKeyboardEvent_Handler;
            bonusEditText.AfterTextChanged -= BonusEditText_AfterTextChanged;
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // While the picker is visible, back hides it and returns without calling the base, so
            // the activity stays open.
            if (ViewModel.IsSelectBuildingVisible)
            {
                ViewModel.HideSelectBuildingViewCommand.Execute();
                return;
            }
            base.OnBackPressed();
        }

        private void HideKeyboardEvent_Handler(object sender, EventArgs e)
        {
            HideSoftKeyboard();
        }

        private void BonusEditText_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ViewModel.CalculateProduction();
        }
    }
}
