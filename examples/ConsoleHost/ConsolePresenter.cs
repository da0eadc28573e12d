using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.ConsoleHost
{
    /// <summary>
    /// Shows each view model as a screen on a stack, with the lifecycle calls MvvmCross's Android
    /// views make, and hosts the main screen's tabs as MainActivity does.
    /// </summary>
    public class ConsolePresenter : IMvxViewPresenter
    {
        /// <summary>
        /// The fragments that MainActivity hosts in its pager.
        /// </summary>
        private static readonly Type[] TabTypes = { typeof(CalculatorsViewModel), typeof(DataViewModel), typeof(UnlockAppViewModel), typeof(SettingsViewModel) };

        /// <summary>
        /// The activities that ask for a second back press before they close.
        /// </summary>
        private static readonly Type[] DoubleBackTypes = { typeof(MainViewModel), typeof(TotalBattleInfoViewModel), typeof(PrivacyViewModel) };

        private readonly ConsoleApp _host;
        private readonly List<Task> _pending = new List<Task>();
        private bool _backPressedOnce;

        public List<IMvxViewModel> Screens { get; } = new List<IMvxViewModel>();
        public List<IMvxViewModel> Tabs { get; } = new List<IMvxViewModel>();
        public int TabIndex { get; set; }

        public IMvxViewModel Top => Screens.LastOrDefault();

        /// <summary>
        /// The screen that typed commands act on: the selected tab while the main screen is on top.
        /// </summary>
        public IMvxViewModel Current => Top is MainViewModel && Tabs.Count > 0 ? Tabs[TabIndex] : Top;

        public ConsolePresenter(ConsoleApp host)
        {
            _host = host;
        }

        public async Task<bool> Show(IMvxViewModel viewModel)
        {
            if (TabTypes.Contains(viewModel.GetType()))
            {
                Tabs.Add(viewModel);
                Attach(viewModel);
                Appear(viewModel);
                return true;
            }

            // TotalBattleInfoActivity keeps no history: it goes when the next screen comes.
            if (Top is TotalBattleInfoViewModel info)
            {
                Screens.Remove(info);
                Destroy(info);
            }
            else if (Top != null)
            {
                Top.ViewDisappearing();
                Top.ViewDisappeared();
            }
            Screens.Add(viewModel);
            _backPressedOnce = false;
            Attach(viewModel);
            Appear(viewModel);

            // As MainActivity.OnCreate.
            if (viewModel is MainViewModel main)
            {
                await main.ShowInitialViewModelsCommand.ExecuteAsync();
            }
            return true;
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            var wasTop = viewModel == Top;
            if (!Screens.Remove(viewModel))
            {
                return Task.FromResult(false);
            }
            if (viewModel is MainViewModel)
            {
                DestroyTabs();
            }
            Destroy(viewModel);
            if (wasTop && Top != null)
            {
                Appear(Top);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// As BaseActivity.OnBackPressed: the first back on a double-back screen only shows a toast.
        /// </summary>
        public async Task Back()
        {
            // As CalcProductionActivity: back first closes the add panel.
            if (Top is CalcProductionViewModel { IsSelectBuildingVisible: true } production)
            {
                await production.HideSelectBuildingViewCommand.ExecuteAsync();
                return;
            }
            if (DoubleBackTypes.Contains(Top.GetType()) && !_backPressedOnce)
            {
                _backPressedOnce = true;
                ((BaseViewModel)Top).ShowToast(LanguageKey.ClickAgainToExit);
                return;
            }
            await Close(Top);
        }

        /// <summary>
        /// Waits for the work that ad handlers started.
        /// </summary>
        public async Task Settle()
        {
            while (_pending.Count > 0)
            {
                var tasks = _pending.ToList();
                _pending.Clear();
                await Task.WhenAll(tasks);
            }
        }

        private static void Appear(IMvxViewModel viewModel)
        {
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
        }

        private void DestroyTabs()
        {
            Tabs.ForEach(Destroy);
            Tabs.Clear();
        }

        private void Destroy(IMvxViewModel viewModel)
        {
            viewModel.ViewDisappearing();
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy();
        }

        /// <summary>
        /// What the activities and fragments do when their view is created.
        /// </summary>
        private void Attach(IMvxViewModel viewModel)
        {
            viewModel.ViewCreated();

            if (viewModel is BaseViewModel baseViewModel)
            {
                // As BaseActivity without a loaded ad: run the screen's after-ad action, which in
                // every activity that sets one is the view model's Continue.
                var continueMethod = viewModel.GetType().GetMethod("Continue", Type.EmptyTypes);
                baseViewModel.ShowAdEvent += (sender, e) =>
                {
                    if (continueMethod != null)
                    {
                        _pending.Add(continueMethod.Invoke(viewModel, null) as Task ?? Task.CompletedTask);
                    }
                };
            }

            // As CalcProductionActivity: there is no keyboard to hide, and a changed bonus is
            // calculated at once.
            if (viewModel is CalcProductionViewModel production)
            {
                production.HideKeyboardEvent += (sender, e) => { };
                production.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(CalcProductionViewModel.AdditionalBonus))
                    {
                        production.CalculateProduction();
                    }
                };
            }

            // As SettingsFragment.
            if (viewModel is SettingsViewModel settings)
            {
                settings.AdsPersonalizationEvent += (sender, e) => _host.Out.WriteLine("(the ads consent form would open here; no ads are served here)");
                settings.EnglishLanguageChangeEvent += (sender, e) => _pending.Add(ChangeLanguage(settings));
            }
        }

        /// <summary>
        /// Publishes the new language and builds the tabs again, as SettingsFragment does by
        /// recreating MainActivity, which then opens on the settings tab.
        /// </summary>
        private async Task ChangeLanguage(SettingsViewModel settings)
        {
            var language = SettingsService.IsEnglishLanguage ? "en" : SettingsService.DefaultLanguage;
            settings.messenger.Publish(new LanguageChangedMessage(settings, language));

            DestroyTabs();
            await ((MainViewModel)Top).ShowInitialViewModelsCommand.ExecuteAsync();
            TabIndex = Tabs.Count - 1;
        }
    }
}
