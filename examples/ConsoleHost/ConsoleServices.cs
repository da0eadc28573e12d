/*
 * Console versions of the platform services that ConsoleApp registers. Each prints to the host's
 * output what the phone would show or open. The popup service reads its answers through
 * ConsoleApp.ReadLine, so a popup is answered within the command that opened it, and its actions
 * run before the popup method returns. Choices are typed as the printed numbers, counting from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.ConsoleHost
{
    /// <summary>
    /// Analytics has nowhere to send events here; errors are printed.
    /// </summary>
    public class ConsoleAnalyticsService : IFirebaseAnalyticsService
    {
        private readonly ConsoleApp _host;

        public ConsoleAnalyticsService(ConsoleApp host)
        {
            _host = host;
        }

        public void LogEvent(string eventId) { }

        public void LogEvent(string eventId, string paramName, string value) { }

        public void LogEvent(string eventId, IDictionary<string, string> parameters) { }

        /// <summary>
        /// Only errors reach the output; the LogEvent overloads drop their events.
        /// </summary>
        public void LogError(string message) => _host.Out.WriteLine($"(error logged: {message})");
    }

    /// <summary>
    /// Connection from the machine's network state, version from the assembly; the store and mail
    /// print what would open.
    /// </summary>
    public class ConsoleHelperService : IHelperService
    {
        private readonly ConsoleApp _host;

        public ConsoleHelperService(ConsoleApp host)
        {
            _host = host;
        }

        public string VersionName => typeof(TotalBattleHelper.Core.App).Assembly.GetName().Version.ToString(3);

        /// <summary>
        /// This reports whether the machine has a network connection available, not whether any
        /// particular server can be reached.
        /// </summary>
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public void ShowMarket() => _host.Out.WriteLine("(the app's page in the store would open here)");

        public void SendMail(string email, string subject) => _host.Out.WriteLine($"(a mail to {email} with the subject \"{subject}\" would open here)");

        /// <summary>
        /// There is no cache here, so clearing always reports success.
        /// </summary>
        public bool ClearCache() => true;

        /// <summary>
        /// No screen density applies, so sizes pass through unchanged.
        /// </summary>
        public float GetNativeSize(float size) => size;
    }

    public class ConsoleLoaderService : ILoaderService
    {
        private readonly ConsoleApp _host;

        public EventHandler CancelEvent { get; set; }

        public ConsoleLoaderService(ConsoleApp host)
        {
            _host = host;
        }

        /// <summary>
        /// isCancellable is ignored, and this class never invokes CancelEvent.
        /// </summary>
        public void Show(string text, bool isCancellable = false) => _host.Out.WriteLine($"(loading: {text})");

        public void Hide() { }
    }

    /// <summary>
    /// Prints each popup and reads its answer; toasts and snack bars print.
    /// </summary>
    public class ConsolePopupService : IPopupService
    {
        private readonly ConsoleApp _host;

        /// <summary>
        /// Set from the typed lines before the button action runs, so the action can read what was
        /// entered.
        /// </summary>
        public string InputText_1 { get; set; }
        public string InputText_2 { get; set; }

        public ConsolePopupService(ConsoleApp host)
        {
            _host = host;
        }

        public void ShowPopup(string title, string content, string firstButtonText, Action firstButtonAction, string secondButtonText = null, Action secondButtonAction = null, bool isCancelable = true)
        {
            _host.Out.WriteLine($"[popup] {title}");
            _host.Out.WriteLine(content?.Trim());
            _host.Out.WriteLine(secondButtonText == null ? $"  1. {firstButtonText}" : $"  1. {firstButtonText}  2. {secondButtonText}");
            var answer = _host.ReadLine();
            // "1" runs the first action, and with a single button an empty line does too. "2" runs
            // the second action only when a second button exists. Any other answer closes the
            // popup with no action; with two buttons, an empty line runs neither.
            if (answer == "1" || secondButtonText == null && answer.Length == 0)
            {
                firstButtonAction?.Invoke();
            }
            else if (answer == "2" && secondButtonText != null)
            {
                secondButtonAction?.Invoke();
            }
        }

        public void ShowToast(string message, bool isLongToastLength = false) => _host.Out.WriteLine($"[toast] {message}");

        public void ShowSnackBar(object view, string message, int lengthIndefinite, string actionText = "", Action action = null) =>
            _host.Out.WriteLine($"[snackbar] {message}");

        /// <summary>
        /// Reads the numbers of the boxes to toggle, then applies; "cancel" cancels.
        /// </summary>
        public void ShowCheckBoxPopup(string title, List<CheckBoxModel> items, Action actionSave, Action actionCancel)
        {
            _host.Out.WriteLine($"[popup] {title}");
            for (var i = 0; i < items.Count; i++)
            {
                _host.Out.WriteLine($"  {i + 1}. [{(items[i].IsChecked ? "x" : " ")}] {items[i].Name}");
            }
            _host.Out.WriteLine("numbers to tick or untick (e.g. 1 3), then Enter; or cancel");
            var answer = _host.ReadLine();
            if (answer == "cancel")
            {
                actionCancel?.Invoke();
                return;
            }
            // Each valid number toggles its box, so a number typed twice ends unchanged. Save then
            // runs even when nothing was toggled, for example after an empty line.
            foreach (var number in Numbers(answer, items.Count))
            {
                items[number].IsChecked = !items[number].IsChecked;
            }
            actionSave?.Invoke();
        }

        /// <summary>
        /// Reads the number of the option to select; "cancel" cancels.
        /// </summary>
        public void ShowRadioGroupPopup(string title, List<RadioModel> items, Action actionSave, Action actionCancel)
        {
            _host.Out.WriteLine($"[popup] {title}");
            for (var i = 0; i < items.Count; i++)
            {
                _host.Out.WriteLine($"  {i + 1}. ({(items[i].IsSelected ? "o" : " ")}) {items[i].Name}");
            }
            _host.Out.WriteLine("the number to select, or cancel");
            var answer = _host.ReadLine();
            // Exactly one valid number is needed. With three items, "2" selects the second, while
            // "2 3", "", "9" or "cancel" all call actionCancel.
            var choice = Numbers(answer, items.Count).ToList();
            if (answer == "cancel" || choice.Count != 1)
            {
                actionCancel?.Invoke();
                return;
            }
            // Clearing every option first leaves exactly one selected.
            items.ForEach(x => x.IsSelected = false);
            items[choice[0]].IsSelected = true;
            actionSave?.Invoke();
        }

        public void ShowInputPopup(string title, string buttonText, Action buttonAction, InputType inputType, string inputText = "")
        {
            // The current text is only shown. The typed line replaces it completely, so an empty
            // line sets InputText_1 to empty.
            _host.Out.WriteLine($"[popup] {title} ({inputType}, now \"{inputText}\"), then {buttonText}");
            InputText_1 = _host.ReadLine();
            buttonAction?.Invoke();
        }

        public void ShowInputPopup2(string title, string inputTitle_1, string inputTitle_2, string buttonText, Action buttonAction, InputType inputType_1, InputType inputType_2, string inputText_1 = "", string inputText_2 = "")
        {
            _host.Out.WriteLine($"[popup] {title}");
            _host.Out.WriteLine($"{inputTitle_1} ({inputType_1}, now \"{inputText_1}\")");
            // The two fields are read in order, one line each, before the button action runs.
            InputText_1 = _host.ReadLine();
            _host.Out.WriteLine($"{inputTitle_2} ({inputType_2}, now \"{inputText_2}\"), then {buttonText}");
            InputText_2 = _host.ReadLine();
            buttonAction?.Invoke();
        }

        /// <summary>
        /// Turns 1-based typed numbers into 0-based indices and drops words that are not numbers or
        /// are outside 1..count. With three items, "1 x 9 3" gives 0 and 2.
        /// </summary>
        private static IEnumerable<int> Numbers(string answer, int count) =>
            answer.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                  .Select(x => int.TryParse(x, out var number) ? number - 1 : -1)
                  .Where(x => x >= 0 && x < count);
    }
}
