/*
 * Gives every view model shared services and helpers, pulling the text, analytics, popup, helper,
 * loader, billing and messenger services from the MvvmCross IoC container at construction. Each
 * view lifecycle step is logged as an analytics event named after the concrete view model type.
 * Translation, toasts and snackbars are wrapped so callers can pass a LanguageKey. ProcessIsBusy
 * guards work with the IsBusy flag so that overlapping calls are dropped. TryShowAd raises
 * ShowAdEvent only when SettingsService's last interstitial time is at least two minutes old.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Core.ViewModels
{
    public abstract class BaseViewModel : MvxNavigationViewModel
    {
        public readonly IMvxTextProvider textProvider;
        public readonly IFirebaseAnalyticsService analyticsService;
        public readonly IPopupService popupService;
        public readonly IHelperService helperService;
        public readonly ILoaderService loaderService;
        public readonly IBillingService billingService;
        public readonly IMvxMessenger messenger;

        /// <summary>
        /// Builds a new MvxLanguageBinder with null arguments on every read; nothing is cached.
        /// </summary>
        public IMvxLanguageBinder TextSource
        {
            get
            {
                return new MvxLanguageBinder(null, null);
            }
        }

        public EventHandler HideKeyboardEvent { get; set; }

        public bool IsBusy { get; set; }

        public EventHandler ShowAdEvent { get; set; }

        /// <summary>
        /// Services come from Mvx.IoCProvider rather than from parameters, so all seven must be
        /// registered before any subclass is constructed, or Resolve fails.
        /// </summary>
        public BaseViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            textProvider = Mvx.IoCProvider.Resolve<IMvxTextProvider>();
            analyticsService = Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
            popupService = Mvx.IoCProvider.Resolve<IPopupService>();
            helperService = Mvx.IoCProvider.Resolve<IHelperService>();
            loaderService = Mvx.IoCProvider.Resolve<ILoaderService>();
            billingService = Mvx.IoCProvider.Resolve<IBillingService>();
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            LogEvent(nameof(ViewCreated));
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            LogEvent(nameof(ViewAppearing));
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            LogEvent(nameof(ViewAppeared));
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            LogEvent(nameof(ViewDisappearing));
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            LogEvent(nameof(ViewDisappeared));
        }

        /// <summary>
        /// Logs before calling base so the event is recorded ahead of teardown, with the flag sent
        /// as text, e.g. "True".
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            LogEvent(nameof(ViewDestroy), "VIEW_FINISHING", viewFinishing.ToString());
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// With no actionKey, string.Empty is passed on as the action label.
        /// </summary>
        public void ShowSnackbar(object view, string message, int lengthIndefinite, LanguageKey? actionKey = null, Action action = null)
        {
            popupService.ShowSnackBar(view, message, lengthIndefinite,
                actionKey.HasValue ? GetTranslation(actionKey.Value) : string.Empty,
                action);
        }

        public void ShowToast(LanguageKey key, bool isLongToast = false)
        {
            popupService.ShowToast(GetTranslation(key), isLongToast);
        }

        public void ShowToast(string message, bool isLongToast = false)
        {
            popupService.ShowToast(message, isLongToast);
        }

        /// <summary>
        /// Event names get the runtime type name as a prefix, e.g. BrowserViewModel.ViewAppeared,
        /// so the same eventId stays distinct for each view model.
        /// </summary>
        public void LogEvent(string eventId)
        {
            analyticsService.LogEvent($"{GetType().Name}.{eventId}");
        }

        public void LogEvent(string eventId, string parameter, string value)
        {
            analyticsService.LogEvent($"{GetType().Name}.{eventId}", parameter, value);
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            analyticsService.LogEvent($"{GetType().Name}.{eventId}", parameters);
        }

        public void LogError(Exception exception)
        {
            analyticsService.LogError(exception.Message);
        }

        /// <summary>
        /// Looks up the text by the enum member's name with empty namespace and type keys; any
        /// failure is logged and yields string.Empty instead of throwing.
        /// </summary>
        public string GetTranslation(LanguageKey key)
        {
            try
            {
                return textProvider.GetText(string.Empty, string.Empty, key.ToString());
            }
            catch (Exception ex)
            {
                analyticsService.LogError(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Waits for delay milliseconds before checking IsBusy. A call that finds other work still
        /// running returns without running its task, so the work is dropped, not queued.
        /// </summary>
        public async Task ProcessIsBusy(Func<Task> task, int delay = 50)
        {
            await Task.Delay(delay);
            if (IsBusy) return;
            IsBusy = true;
            // IsBusy is reset even when the task throws, so later calls still run.
            try
            {
                await task.Invoke();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same guard for synchronous work, which runs inline after the delay.
        /// </summary>
        public async Task ProcessIsBusy(Action task, int delay = 50)
        {
            await Task.Delay(delay);
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                task.Invoke();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// bonuses must not be null. Split always yields at least one item, so "A, B" gives two
        /// paragraphs, "A" and "B", and an empty string gives one empty paragraph.
        /// </summary>
        protected string GetBonuses(string bonuses)
        {
            string text = string.Empty;
            var bonusesSplitted = bonuses.Split(",").ToList();
            if (bonusesSplitted.Any())
            {
                StringBuilder sb = new StringBuilder();
                bonusesSplitted.ForEach(x =>
                {
                    sb.AppendLine("<p style='margin-top: 10px;'>" + x.Trim() + "</p>");
                });
                text = sb.ToString();
            }

            return text;
        }

        /// <summary>
        /// With a stored time of 10:00 UTC this returns false at 10:01 and true from 10:02 on. It
        /// does not update the stored time itself.
        /// </summary>
        protected bool TryShowAd()
        {
            if (SettingsService.LastInterstitialDisplayDate.AddMinutes(2) <= DateTime.UtcNow)
            {
                ShowAdEvent?.Invoke(null, EventArgs.Empty);
                return true;
            }
            return false;
        }

        private string _title;
        /// <summary>
        /// SetProperty raises change notification for bindings, whereas IsBusy is a plain
        /// auto-property and notifies nothing.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
            }
        }
    }
}
